/*
 * Drives the player's ship camera. CamStart must run first: it puts the camera on the first mount
 * and sets up the top camera, the close camera, the rain emitter and the touch-drag overlay, and
 * until then Update does nothing. Each frame Update turns Cam1–Cam4 presses and a reversing ship
 * into a mount switch recorded in camSet, and moves the free camera. It then rotates the view by
 * mouse when the cursor is locked, or by device tilt or ship steering when the accelerometer
 * reports values. Last, the chase view is placed behind its mount and the rain emitter is kept
 * above the camera, while Ships_Drag feeds finger motion into DragCamera.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_MouseLook : MonoBehaviour
{
    [Serializable]
    public enum RotationAxes
    {
        MouseXAndY = 0,
        MouseX = 1,
        MouseY = 2,
    }

    public Ships_MouseLook.RotationAxes axes;
    public float sensitivityX;
    public float sensitivityY;
    public float minimumX;
    public float maximumX;
    public float minimumY;
    public float maximumY;
    public Transform topStruct;
    private float rotationY;
    /// <summary>
    /// Active view: 0 is the first mount, 1 the chase view around the second mount's parent, 2 the
    /// top mount with rotation off, and 3 the detached free camera.
    /// </summary>
    private int camSet;
    public Transform arrow;
    public Transform[] camUse;
    public Ships_Drag dragGUI;
    private bool camStart;
    private bool canRotate;
    public Transform topCam;
    private bool useTop;
    private float accZ;
    private float accX;
    private float camDis;
    private float camHeight;
    /// <summary>
    /// Slots 0–3 latch the Cam1–Cam4 buttons and slot 4 marks the reverse view. A latched slot
    /// stays set until a different view's branch clears it; slot 3 clears itself after use.
    /// </summary>
    public bool[] camPress;
    public ParticleSystem rainUse;
    public float dropRate;
    private Wars_ShipStatus shipStatus;
    private Camera closeCam;
    private bool autoCam;
    private float dragSen;
    private bool useSteer;

    public Ships_MouseLook()
    {
        axes = Ships_MouseLook.RotationAxes.MouseXAndY;
        sensitivityX = 15.0f;
        sensitivityY = 15.0f;
        minimumX = -360.0f;
        maximumX = 360.0f;
        minimumY = -60.0f;
        maximumY = 60.0f;
        canRotate = true;
        camPress = new bool[6];
        autoCam = true;
        dragSen = 1.0f;
    }

    public virtual void Awake()
    {
        // CamSen scales both mouse axes and the drag rate. PlayerPrefs.GetFloat returns 0 for a
        // missing key, which would leave mouse and drag rotation at zero.
        sensitivityX *= PlayerPrefs.GetFloat("CamSen");
        sensitivityY *= PlayerPrefs.GetFloat("CamSen");
        dragSen = PlayerPrefs.GetFloat("CamSen");
    }

    public virtual void Update()
    {
        // Nothing updates while the game is paused or slowed below a time scale of 0.99, or before
        // CamStart has run.
        if (!(Time.timeScale >= 0.99f)) return;
        if (!camStart) return;
        // The else-if chain takes at most one camera button per frame, with Cam1 checked first.
        if (Input.GetButtonDown("Cam1")) camPress[0] = true;
        else if (Input.GetButtonDown("Cam2")) camPress[1] = true;
        else if (Input.GetButtonDown("Cam3")) camPress[2] = true;
        else if (Input.GetButtonDown("Cam4")) camPress[3] = true;
        // All three accelerometer axes being non-zero is this class's test for tilt input. When it
        // passes, the reverse view is on only while both the ship's moveSpeed and trueSpeed are
        // below zero.
        if (Input.acceleration.x != 0 && Input.acceleration.z != 0 && Input.acceleration.y != 0)
        {
            if (!(shipStatus.moveSpeed >= 0) && !(shipStatus.trueSpeed >= 0)) camPress[4] = true;
            else camPress[4] = false;
        }
        if (camUse.Length > 0)
        {
            if (camPress[4])
            {
                // The reverse view outranks every button. It reparents only on the frame the
                // parent differs, so it does not reset the pose each frame.
                if (transform.parent != camUse[1].parent)
                {
                    transform.parent = camUse[1].parent;
                    SetCamPos();
                    if (topStruct != null)
                    {
                        topStruct.gameObject.SetActive(false);
                        // Views other than the first mount hide topStruct and add the Water layer
                        // to the close camera's culling mask. The & 31 keeps the shift inside a
                        // 32-bit layer mask.
                        closeCam.cullingMask = closeCam.cullingMask | 1 << (LayerMask.NameToLayer("Water") & 31);
                    }
                    camSet = 1;
                    canRotate = true;
                }
            }
            else if (camPress[0] && transform.parent != camUse[0])
            {
                // Each button branch clears the other latched slots and fires only while the
                // camera is not already on that mount, so a held latch does not snap the pose back
                // every frame.
                camPress[1] = false;
                camPress[3] = false;
                camPress[2] = false;
                transform.parent = camUse[0];
                SetCamPos();
                if (topStruct != null)
                {
                    topStruct.gameObject.SetActive(true);
                    closeCam.cullingMask = closeCam.cullingMask & ~(1 << (LayerMask.NameToLayer("Water") & 31));
                }
                camSet = 0;
                canRotate = true;
            }
            else if (camPress[1] && transform.parent != camUse[1].parent)
            {
                camPress[0] = false;
                camPress[3] = false;
                camPress[2] = false;
                transform.parent = camUse[1].parent;
                SetCamPos();
                if (topStruct != null)
                {
                    topStruct.gameObject.SetActive(false);
                    closeCam.cullingMask = closeCam.cullingMask | 1 << (LayerMask.NameToLayer("Water") & 31);
                }
                camSet = 1;
                canRotate = true;
            }
            else if (camPress[2] && transform.parent != camUse[2])
            {
                camPress[0] = false;
                camPress[1] = false;
                camPress[3] = false;
                transform.parent = camUse[2];
                SetCamPos();
                if (topStruct != null)
                {
                    topStruct.gameObject.SetActive(false);
                    closeCam.cullingMask = closeCam.cullingMask | 1 << (LayerMask.NameToLayer("Water") & 31);
                }
                camSet = 2;
                canRotate = false;
            }
            else if (camPress[3] && transform.parent != null)
            {
                camPress[1] = false;
                camPress[0] = false;
                camPress[2] = false;
                // The free view borrows the second mount's pose by parenting and resetting, then
                // detaches and stays at that pose in world space.
                transform.parent = camUse[1];
                SetCamPos();
                transform.parent = null;
                if (topStruct != null)
                {
                    topStruct.gameObject.SetActive(false);
                    closeCam.cullingMask = closeCam.cullingMask | 1 << (LayerMask.NameToLayer("Water") & 31);
                }
                camSet = 3;
                canRotate = true;
                camPress[3] = false;
            }
        }
        if (camSet == 3)
        {
            Vector3 nPos = transform.position;
            float speed = 0;
            float moveSpeed = 0;
            if (Input.GetKey(KeyCode.LeftControl)) nPos.y -= 0.6f;
            else if (Input.GetKey(KeyCode.Space)) nPos.y += 0.6f;
            if (Input.GetKey(KeyCode.I)) speed = 0.6f;
            else if (Input.GetKey(KeyCode.K)) speed = -0.6f;
            if (Input.GetKey(KeyCode.J)) moveSpeed = -0.6f;
            else if (Input.GetKey(KeyCode.L)) moveSpeed = 0.6f;
            transform.position = nPos;
            transform.position += transform.forward * speed + transform.right * moveSpeed;
        }
        // Left Alt toggles the cursor lock, which in turn gates mouse look.
        if (Input.GetKeyDown(KeyCode.LeftAlt) && !Screen.lockCursor) Screen.lockCursor = true;
        else if (Input.GetKeyDown(KeyCode.LeftAlt) && Screen.lockCursor) Screen.lockCursor = false;
        // The top mount has canRotate off, so Update ends here and also skips the chase
        // positioning and PerformRain.
        if (!canRotate) return;
        // Mouse look needs the cursor locked and all accelerometer axes at zero.
        if (axes == Ships_MouseLook.RotationAxes.MouseXAndY && Screen.lockCursor && Input.acceleration.x == 0 && Input.acceleration.z == 0 && Input.acceleration.y == 0)
        {
            float rotY;
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            // The chase view takes yaw in world space and squeezes pitch to ±5 degrees. For
            // example, rotationY 3 plus a Mouse Y of 0.5 × 15 gives 10.5, which the ±60 clamp
            // keeps but this cuts to 5.
            if (camSet == 1)
            {
                rotY = transform.eulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX + Input.GetAxis("CamRotateX") * sensitivityX;
                rotationY = Mathf.Clamp(rotationY, -5.0f, 5.0f);
            }
            else
            {
                rotY = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX + Input.GetAxis("CamRotateX") * sensitivityX;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            }
            // Pitch is negated so moving the mouse up tilts the view up, and roll is held at zero.
            if (camSet == 1) transform.eulerAngles = new Vector3(-rotationY, rotY, 0);
            else transform.localEulerAngles = new Vector3(-rotationY, rotY, 0);
        }
        else if (Input.acceleration.x != 0 && Input.acceleration.z != 0 && Input.acceleration.y != 0)
        {
            if (!useSteer)
            {
                // accX eases toward the device's sideways tilt, which is rounded to three
                // decimals, tripled and clamped to [-1, 1]. Each frame it closes a deltaTime share
                // of the gap: acceleration.x 0.2 gives a target of 0.6, and from 0 at deltaTime
                // 0.02 accX moves to 0.012.
                accX += (Mathf.Clamp(Mathf.Round(Input.acceleration.x * 1000) / 1000 * 3, -1, 1) - accX) * Time.deltaTime;
                if (autoCam)
                {
                    // With autoCam on, the view yaws up to 45 degrees with the tilt; in reverse
                    // view it faces back with the sign flipped. accX 0.5 gives 22.5, or 180 − 22.5
                    // = 157.5 when reversing.
                    float calRotX = !camPress[4] ? 0 : 180;
                    float standY = !camPress[4] ? 45 : -45;
                    Vector3 leEuler = transform.localEulerAngles;
                    leEuler.y = accX * standY + calRotX;
                    transform.localEulerAngles = leEuler;
                    leEuler = transform.localEulerAngles;
                    // Both branches leave the pitch at zero.
                    if (!Mathf.Approximately(leEuler.x, 0)) leEuler.x = leEuler.x + (0 - leEuler.x);
                    else leEuler.x = 0;
                    transform.localEulerAngles = leEuler;
                }
                Vector3 tiltEuler = transform.localEulerAngles;
                // Roll counters the tilt by up to 45 degrees, so accX 0.5 gives −22.5.
                tiltEuler.z = accX * 45 * -1;
                transform.localEulerAngles = tiltEuler;
            }
            else
            {
                if (autoCam)
                {
                    // Steering mode yaws by the ratio of the current turn angle to its maximum, up
                    // to 15 degrees, mirrored and turned 180 in reverse view; half lock gives 7.5.
                    float tRotX = shipStatus.trueTurnAngle / shipStatus.maxTurnAngle;
                    float standY = !camPress[4] ? 0 : 180;
                    float newY = !camPress[4] ? 15 : -15;
                    Vector3 leEuler = transform.localEulerAngles;
                    leEuler.y = tRotX * newY + standY;
                    transform.localEulerAngles = leEuler;
                    leEuler = transform.localEulerAngles;
                    if (!Mathf.Approximately(leEuler.x, 0)) leEuler.x = leEuler.x + (0 - leEuler.x);
                    else leEuler.x = 0;
                    transform.localEulerAngles = leEuler;
                }
                Vector3 flatEuler = transform.localEulerAngles;
                // Steering mode keeps the view level.
                flatEuler.z = 0;
                transform.localEulerAngles = flatEuler;
            }
        }
        // The chase camera sits camHeight above the second mount and camDis back along its own
        // forward axis. A mount at the origin, height 2, distance 10 and forward +z give (0, 2,
        // −10).
        if (camSet == 1) transform.position = new Vector3(camUse[1].position.x, camUse[1].position.y + camHeight, camUse[1].position.z) - transform.forward * camDis;
        PerformRain();
    }

    public virtual void RainDrop(float rate)
    {
        if (rainUse != null)
        {
            // The emitter sits 10 units above the camera.
            rainUse.transform.position = new Vector3(transform.position.x, transform.position.y + 10.0f, transform.position.z);
            // Storing the rate in dropRate lets PerformRain keep the emitter running and following
            // the camera each frame. A zero rate starts the emitter and then stops it at once.
            rainUse.emissionRate = dropRate = rate;
            if (!rainUse.isPlaying) rainUse.Play();
            if (rate == 0) rainUse.Stop();
        }
    }

    public virtual void UseSteerChange(bool change)
    {
        useSteer = change;
    }

    public virtual void CamStart(Transform[] cams, Wars_ShipStatus status, bool lockCam, float camD, float camH)
    {
        // A UseSteer value of 1 selects the steering-driven view; any other value selects tilt.
        useSteer = (PlayerPrefs.GetInt("UseSteer") != 1 ? 0 : 1) != 0;
        // Freezing rotation keeps physics from turning the camera.
        if ((bool) rigidbody) rigidbody.freezeRotation = true;
        // cams must hold at least three entries: index 2 is read below and indices 0 and 1 are
        // used by Update. Index 2 may be null to skip the top camera.
        camUse = cams;
        topCam = transform.Find("TopCamera");
        // The TopCamera child starts disabled and, when a top mount exists, is moved onto it with
        // its local transform reset.
        topCam.camera.enabled = false;
        transform.parent = camUse[0];
        shipStatus = status;
        SetCamPos();
        camDis = camD;
        camHeight = camH;
        if (camUse[2] != null)
        {
            topCam.parent = camUse[2];
            useTop = true;
            topCam.localPosition = Vector3.zero;
            topCam.localEulerAngles = Vector3.zero;
            topCam.localScale = Vector3.one;
        }
        closeCam = transform.Find("ClosedCamera").camera;
        if (topStruct != null)
        {
            topStruct.gameObject.SetActive(true);
            // The first mount shows topStruct and removes the Water layer from the close camera.
            closeCam.cullingMask = closeCam.cullingMask & ~(1 << LayerMask.NameToLayer("Water"));
        }
        if (rainUse != null)
        {
            // The rain emitter is detached so it does not turn with the camera, and is pointed
            // straight down.
            rainUse.transform.parent = null;
            rainUse.transform.eulerAngles = new Vector3(90, 0, 0);
        }
        if (dragGUI != null)
        {
            // With tilt input, the drag overlay is cloned at z −2, made fully transparent and
            // sized two pixels past the screen so touches land on it. From then on, dragGUI refers
            // to the clone.
            if (Input.acceleration.x != 0)
                if (Input.acceleration.z != 0)
                    if (Input.acceleration.y != 0)
                    {
                        dragGUI = (Ships_Drag) ((GameObject) UnityEngine.Object.Instantiate(dragGUI.gameObject, new Vector3(0, 0, -2), Quaternion.identity)).GetComponent(typeof(Ships_Drag));
                        Color dragColor = dragGUI.guiTexture.color;
                        dragColor.a = 0;
                        dragGUI.guiTexture.color = dragColor;
                        Rect dragInset = dragGUI.guiTexture.pixelInset;
                        dragInset.width = Screen.width + 2;
                        dragGUI.guiTexture.pixelInset = dragInset;
                        dragInset = dragGUI.guiTexture.pixelInset;
                        dragInset.height = Screen.height + 2;
                        dragGUI.guiTexture.pixelInset = dragInset;
                    }
        }
        // camStart is set last, so Update begins with every reference in place.
        camStart = true;
        Screen.lockCursor = lockCam;
    }

    private void SetCamPos()
    {
        // Snaps the camera onto its current parent's origin and orientation.
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public virtual void DragCamera(float deltaX, float deltaY)
    {
        // Drag only works when the automatic camera is off and the view may turn.
        if (autoCam || !canRotate) return;
        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
        float rotY;
        rotY = default(float);
        // Drag turns by finger movement × CamSen × frame time × 2, so a 50-pixel sideways drag at
        // CamSen 1 and deltaTime 0.02 changes the yaw by 2 degrees. The chase view again uses
        // world yaw and a ±5 pitch.
        if (camSet == 1)
        {
            rotationY -= deltaY * dragSen * Time.deltaTime * 2.0f;
            rotationY = Mathf.Clamp(rotationY, -5.0f, 5.0f);
            rotY = transform.eulerAngles.y - deltaX * dragSen * Time.deltaTime * 2.0f;
            transform.eulerAngles = new Vector3(-rotationY, rotY, 0);
        }
        else
        {
            rotationY -= deltaY * dragSen * Time.deltaTime * 2.0f;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            rotY = transform.localEulerAngles.y - deltaX * dragSen * Time.deltaTime * 2.0f;
            transform.localEulerAngles = new Vector3(-rotationY, rotY, 0);
        }
    }

    public virtual void ToggleAutoCam(bool toggleMode)
    {
        // Turning autoCam off stops the tilt and steering auto-yaw and lets DragCamera rotate the
        // view.
        autoCam = toggleMode;
    }

    public virtual void PerformRain()
    {
        // Called every frame from Update. It keeps the emitter 10 units above the camera while
        // dropRate is non-zero and stops it once the rate is zero.
        if (rainUse != null) if (dropRate != 0)
            {
                rainUse.transform.position = new Vector3(transform.position.x, transform.position.y + 10.0f, transform.position.z);
                rainUse.emissionRate = dropRate;
                if (!rainUse.isPlaying) rainUse.Play();
            }
            else if (dropRate == 0 && !rainUse.isStopped) rainUse.Stop();
    }

    public virtual bool IsAutoCam()
    {
        return autoCam;
    }
}
