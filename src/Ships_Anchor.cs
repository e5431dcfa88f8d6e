/*
 * Simulates one link of an anchor chain that trails a target transform. Each frame the link stays
 * within maxLength of its target and within sonLength of the link that registered itself as its
 * son through SontoTarget, and draws a line to the target. A link that is not the free end also
 * sinks under downForce while drifting along an accumulated drag. StartChain must run first,
 * because Update does nothing until it has fetched the LineRenderer. A free end that touches
 * ground records the collider and, once stretched past 1.5 times maxLength, adjusts the speed, pan
 * and rotation values of the mother ship's Wars_ShipStatus.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_Anchor : MonoBehaviour {
    /// <summary>
    /// A fixed end is skipped by Update entirely, so it stays wherever it is placed.
    /// </summary>
    public Boolean fixedEnd;
    public Boolean freeEnd;

    public Transform target;
    public float maxLength = 2.0f;

    /// <summary>
    /// Set by the son link through SontoTarget, never by this link itself; it stays null when
    /// nothing hangs from this link.
    /// </summary>
    private Transform sonTrans;
    private float sonLength;
    private Boolean sonFree;


    //the drag of by water
    private Vector3 dragDir = Vector3.zero;

    private Vector3 lastDrag = Vector3.zero;
    private float lastForce;
    private float dragSpeed;
    private Vector3 lastPosition;
    private float dragAcc;

    public Transform motherShip;
    /// <summary>
    /// Sinking speed in units per second; Update raises it back toward 9.8 at 9.8 per second and
    /// caps it there.
    /// </summary>
    private float downForce = 9.8f;
    /// <summary>
    /// First collider touched by a free end; while it is set, the free end is not clamped to its
    /// target and can pull on the ship.
    /// </summary>
    private Collider hitGround;

    private LineRenderer lineUse;

    private Boolean startChain;

    private float startColliderTime;

    private Wars_ShipStatus mainStatus;

    public void StartChain() {
        lastPosition = transform.position;

        lineUse = (LineRenderer)GetComponent(typeof(LineRenderer));

        if(freeEnd) {
            // Links on the Anchor layer stop colliding with each other, so chain links do not
            // register one another as ground.
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Anchor"), LayerMask.NameToLayer("Anchor"));
            // The ship status is read only for the free end, and only the free end can set
            // hitGround, so the pull code in Update has a status to work on.
            mainStatus = (Wars_ShipStatus)motherShip.GetComponent(typeof(Wars_ShipStatus));
        }

        lineUse.enabled = true;
        startChain = true;
    }

    public void Update() {
        if(!startChain) return;
        if(fixedEnd) return;

        // Point 1 is converted into this link's local space before it is set.
        lineUse.SetPosition(1, transform.InverseTransformPoint(target.position));

        if(downForce < 9.8f) downForce += 9.8f * Time.deltaTime;
        else if(downForce > 9.8f) downForce = 9.8f;

        float _dis = Vector3.Distance(transform.position, target.position);
        float _sonDis = 0;

        if(sonTrans != null) _sonDis = Vector3.Distance(transform.position, sonTrans.position);

        // Pulls this link back onto the sphere of radius sonLength around its son, and drops the
        // accumulated drag so it does not push the link out again.
        if(sonTrans != null && _sonDis > sonLength) {
            Vector3 _bacDir = transform.position - sonTrans.position;
            _bacDir.Normalize();
            transform.position = sonTrans.position + _bacDir * sonLength;

            dragDir = Vector3.zero;
        }

        if(_dis > maxLength) {
            Vector3 _dir = transform.position - target.position;
            _dir.Normalize();

            Vector3 _bacDir = Vector3.zero;
            // Every frame the link is overstretched, the drag grows by the horizontal direction
            // toward the target; it is cleared only when the son pulls the link back.
            if(_dir.x != 0) _bacDir.x = _dir.x * -1.0f;
            else _bacDir.x = 0;
            if(_dir.z != 0) _bacDir.z = _dir.z * -1.0f;
            else _bacDir.z = 0;
            _bacDir.y = 0;

            dragDir += _bacDir * 1.0f;

            // When son and target are farther apart than both lengths allow, the link is placed
            // proportionally along its direction from the target. With the son 6 from the target,
            // sonLength 2 and maxLength 2, it lands 6 * 2 / 4 = 3 from the target.
            if(sonTrans != null && Vector3.Distance(sonTrans.position, target.position) > sonLength + maxLength) {
                transform.position = target.position + _dir * Vector3.Distance(sonTrans.position, target.position) * maxLength / (sonLength + maxLength);
            } else if(!freeEnd) {
                transform.position = target.position + _dir * maxLength;
            } else if(hitGround == null) {
                transform.position = target.position + _dir * maxLength;
            }
        }

        if(freeEnd) {
            Vector3 _boatDir = target.position - transform.position;
            _boatDir.Normalize();
            // The free end turns its up axis toward the target.
            transform.up = _boatDir;
        }

        if(!freeEnd) {
            Vector3 _movePos = transform.position;
            // Each axis is applied in turn; y sinks by downForce minus the vertical drag, which
            // stays zero because only x and z are ever added to dragDir.
            _movePos.y = transform.position.y + (dragDir.y - downForce) * Time.deltaTime;
            transform.position = _movePos;
            _movePos = transform.position;
            _movePos.x = transform.position.x + (dragDir.x) * Time.deltaTime;
            transform.position = _movePos;
            _movePos = transform.position;
            _movePos.z = transform.position.z + (dragDir.z) * Time.deltaTime;
            transform.position = _movePos;
        }

        if(hitGround != null) {
            // Past 1.5 times maxLength the grounded end acts on the ship unless E is held; holding
            // E instead releases the ground, so the end follows its target again.
            if(Vector3.Distance(transform.position, target.position) > maxLength * 1.5f && !Input.GetKey(KeyCode.E)) {
                float _pullGap = Vector3.Distance(transform.position, target.position) - maxLength * 1.5f;

                Vector3 _pullDir = transform.position - motherShip.position;
                _pullDir.y = 0;
                _pullDir.Normalize();

                // A positive dot means the anchor lies ahead of the ship, a negative one means it
                // lies behind.
                float _dirDot = Vector3.Dot(_pullDir, motherShip.forward);

                // Only motion away from the anchor is resisted: moveSpeed and the dot must have
                // opposite signs. This also rules out a zero dot, so the division by its absolute
                // value below cannot see zero.
                if(mainStatus.moveSpeed * _dirDot < 0) {
                    // Speed is pushed toward the anchor in proportion to how far past the limit
                    // the chain is; for example, gap 0.5, moveSpeed -2 and dot 1 give -2 + 0.5 * 3
                    // * 1 = -0.5.
                    mainStatus.moveSpeed = mainStatus.moveSpeed + _pullGap * (Mathf.Abs(mainStatus.moveSpeed) + 1.0f) * _dirDot;
                    mainStatus.panValueZ = mainStatus.panValueZ - (Mathf.Abs(mainStatus.moveSpeed) * Mathf.Abs(_dirDot));
                    // Rotation grows with the gap and with how far sideways the anchor lies, and
                    // takes the sign of the dot.
                    mainStatus.forceRotate = mainStatus.forceRotate + Mathf.Abs(_pullGap * 100.0f) * (1.0f - Mathf.Abs(_dirDot)) * _dirDot / Mathf.Abs(_dirDot) * 0.1f;
                    mainStatus.panValueX = mainStatus.panValueX - _pullGap * 10.0f;
                }
            } else if(Vector3.Distance(transform.position, target.position) > maxLength * 1.5f && Input.GetKey(KeyCode.E)) hitGround = null;
        }
    }

    public void OnCollisionEnter(Collision target) {
        if(!freeEnd) return;

        // Keeps the first collider touched; later contacts are ignored until that collider is
        // left.
        if(hitGround == null) hitGround = target.collider;
    }

    public void OnCollisionExit(Collision target) {
        if(!freeEnd) return;

        if(hitGround != null && hitGround == target.collider) hitGround = null;
    }

    public void SontoTarget() {
        // Registers this link as the son of its target's anchor component, passing its own
        // maxLength as the allowed son distance.
        if(target.GetComponent(typeof(Ships_Anchor)) != null) {
            ((Ships_Anchor)target.GetComponent(typeof(Ships_Anchor))).sonTrans = transform;
            ((Ships_Anchor)target.GetComponent(typeof(Ships_Anchor))).sonLength = maxLength;

            if(freeEnd) ((Ships_Anchor)target.GetComponent(typeof(Ships_Anchor))).sonFree = true;
        }
    }

    /// <summary>
    /// Returns the link registered through SontoTarget, or null.
    /// </summary>
    public Transform GetTheSon() {
        return sonTrans;
    }
}
