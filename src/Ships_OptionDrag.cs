/*
 * Moves a horizontal slider handle. A press records the mouse x and the handle's inset x, and each
 * drag frame shifts the GUITexture inset by the mouse offset, clamps it between minValue and
 * maxValue, and stores the position as a 0–1 fraction in dragValue. canDrag gates every handler.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_OptionDrag : MonoBehaviour
{
    public float maxValue;

    public float minValue;

    public float dragValue;

    public bool dragging;

    public bool canDrag;

    private float lastPos;

    private float lastX;
    
    public virtual new void OnMouseDrag()
    {
        if (!canDrag)
            return;
        if (dragging)
        {
            var _pixelInset = guiTexture.pixelInset;
            // The handle follows the mouse offset since the press: lastX 50, pressed at 200, mouse
            // now 230, so x is 80.
            _pixelInset.x = lastX+(lastPos-Input.mousePosition.x)*-1;
            guiTexture.pixelInset = _pixelInset;
            if (guiTexture.pixelInset.x > maxValue)
            {
                _pixelInset = guiTexture.pixelInset;
                _pixelInset.x = maxValue;
                guiTexture.pixelInset = _pixelInset;
            }

            if (guiTexture.pixelInset.x < minValue)
            {
                _pixelInset = guiTexture.pixelInset;
                _pixelInset.x = minValue;
                guiTexture.pixelInset = _pixelInset;
            }

            // Clamped x as a fraction of the range: min 0, max 100, x 80 gives 0.8.
            dragValue = (guiTexture.pixelInset.x - minValue) / (maxValue-minValue);
        }

        dragging = true;
    }
    
    public virtual new void OnMouseDown()
    {
        if (!canDrag)
            return;
        // While dragging is set, the recorded start point is kept until OnMouseUp clears it.
        if (dragging)
            return;
        lastPos = Input.mousePosition.x;
        lastX = guiTexture.pixelInset.x;
        dragging = true;
    }
    
    public virtual new void OnMouseUp()
    {
        if (!canDrag)
            return;
        dragging = false;
    }
}
