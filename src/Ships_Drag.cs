using System;
using UnityEngine;

/// <summary>
/// Turns a touch that starts over this object into camera drags on the main camera's
/// Ships_MouseLook.
/// </summary>
[Serializable]
public class Ships_Drag : MonoBehaviour
{
    private Vector3 lastPos;
    private bool firstInput;
    private int touch;
    public int ingDrag;

    public Ships_Drag()
    {
        firstInput = true;
        // A value of -1 means no touch is being followed.
        touch = -1;
        ingDrag = -1;
    }

    public virtual void OnMouseOver()
    {
        if (touch != -1) return;
        // A touch whose index equals ingDrag is ignored, so it never starts a drag.
        if (Input.touchCount - 1 == ingDrag) return;
        // The newest touch is assumed to be the one that landed on this object.
        touch = Input.touchCount - 1;
        lastPos = Input.mousePosition;
    }

    public virtual void Update()
    {
        if (touch == -1) return;
        int ended = 0;
        for (int i = 0; i < Input.touchCount; i++)
        {
            // When an earlier touch ends, the later indices shift down by one from the next frame.
            // The tracked index is decremented then, to keep following the same finger.
            if (Input.GetTouch(i).phase == TouchPhase.Ended && i < touch) ended += 1;
            else if (Input.GetTouch(i).phase == TouchPhase.Ended && i == touch)
            {
                touch = -1;
                firstInput = true;
                return;
            }
        }
        // This frame still holds the ended touches, so nothing is sent until the indices shift.
        if (ended > 0)
        {
            touch -= ended;
            return;
        }
        // Nothing is sent while the finger is still.
        if (lastPos == (Vector3) Input.GetTouch(touch).position) return;
        // The first frame only records a position, so no jump happens from the stale lastPos
        // captured in OnMouseOver.
        if (!firstInput) ((Ships_MouseLook) Camera.main.GetComponent(typeof(Ships_MouseLook))).DragCamera(lastPos.x - Input.GetTouch(touch).position.x, lastPos.y - Input.GetTouch(touch).position.y);
        lastPos = Input.GetTouch(touch).position;
        firstInput = false;
    }
}
