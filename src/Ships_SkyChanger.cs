/*
 * Swaps the six faces of a skybox material between a low and a high quality texture set. Each
 * array must hold six textures in the order front, back, left, right, up, down.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_SkyChanger
{
    public Material skyMat;
    public Texture[] skylow;
    public Texture[] skyhight;

    public virtual void SetHightQuality(bool isHight)
    {
        // False selects skylow and true selects skyhight.
        if (!isHight)
        {
            skyMat.SetTexture("_FrontTex", skylow[0]);
            skyMat.SetTexture("_BackTex", skylow[1]);
            skyMat.SetTexture("_LeftTex", skylow[2]);
            skyMat.SetTexture("_RightTex", skylow[3]);
            skyMat.SetTexture("_UpTex", skylow[4]);
            skyMat.SetTexture("_DownTex", skylow[5]);
        }
        else
        {
            skyMat.SetTexture("_FrontTex", skyhight[0]);
            skyMat.SetTexture("_BackTex", skyhight[1]);
            skyMat.SetTexture("_LeftTex", skyhight[2]);
            skyMat.SetTexture("_RightTex", skyhight[3]);
            skyMat.SetTexture("_UpTex", skyhight[4]);
            skyMat.SetTexture("_DownTex", skyhight[5]);
        }
    }
}
