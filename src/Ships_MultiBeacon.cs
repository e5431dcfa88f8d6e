/*
 * Fades a group of lens flares by their distance from the main camera, rechecking every timeCheck
 * seconds. Start turns them on only when DayTime or UseFog is set and otherwise hides their
 * GameObjects; with fog, reach and intensity drop to 68 percent. Update switches the flares off
 * when the point is out of view or beyond reach. Otherwise it applies a squared fall-off from full
 * at minDistance to zero at the reach.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_MultiBeacon : MonoBehaviour
{
    public LensFlare[] beacon;
    private Transform mainCam;
    public float maxIntensity;
    public float minDistance;
    public float maxDistance;
    public float timeCheck;
    private Vector3 instantPos;
    private float ltTimer;
    private bool beaconLight;
    private float maxDis;
    private float maxInt;

    public Ships_MultiBeacon()
    {
        ltTimer = 1.0f;
    }

    public virtual void Start()
    {
        mainCam = Camera.main.transform;
        if (PlayerPrefs.GetInt("DayTime") > 0 || PlayerPrefs.GetInt("UseFog") > 0)
        {
            // The Light component is enabled only when the root carries a Wars_ShipStatus marked
            // as the player.
            if ((Light) transform.GetComponent(typeof(Light)) != null && (Wars_ShipStatus) transform.root.GetComponent(typeof(Wars_ShipStatus)) != null && ((Wars_ShipStatus) transform.root.GetComponent(typeof(Wars_ShipStatus))).isPlayer) ((Light) transform.GetComponent(typeof(Light))).enabled = true;
            if (beacon == null) return;
            SetActiveLights(true);
            beaconLight = true;
            // Fog scales both limits, so a maxDistance of 500 gives 340.
            maxDis = PlayerPrefs.GetInt("UseFog") <= 0 ? maxDistance : maxDistance * 0.68f;
            maxInt = PlayerPrefs.GetInt("UseFog") <= 0 ? maxIntensity : maxIntensity * 0.68f;
        }
        else SetHiddenLights(true);
        // Starting the timer at timeCheck makes the first Update check at once.
        ltTimer = timeCheck;
    }

    public virtual void Update()
    {
        if (!beaconLight) return;
        ltTimer += Time.deltaTime;
        if (!(ltTimer >= timeCheck)) return;
        instantPos = mainCam.camera.WorldToViewportPoint(transform.position);
        if (instantPos.x < 0 || instantPos.x > 1.0f || instantPos.y < 0 || instantPos.y > 1.0f || !(instantPos.z >= 0))
        {
            SetAllBrightness(0);
            SetActiveLights(false);
        }
        else
        {
            instantPos.z = Mathf.Abs(instantPos.z);
            if (!(instantPos.z < maxDis))
            {
                SetAllBrightness(0);
                SetActiveLights(false);
            }
            else
            {
                SetActiveLights(true);
                float new_bright = default(float);
                if (!(instantPos.z < minDistance) && maxDis != 0 && minDistance != 0 && maxDis != minDistance)
                {
                    instantPos.z = instantPos.z <= maxDis ? instantPos.z : maxDis;
                    new_bright = maxInt * Mathf.Pow((maxDis - instantPos.z) / (maxDis - minDistance), 2.0f);
                }
                else new_bright = maxInt;
                SetAllBrightness(new_bright);
                // The timer resets only here, so while the beacon is off screen or out of reach
                // the check repeats every frame.
                ltTimer = 0;
            }
        }
    }

    public virtual void SetAllBrightness(float bright)
    {
        for (int i = 0; i < beacon.Length; i++) beacon[i].brightness = bright;
    }

    public virtual void SetActiveLights(bool isActive)
    {
        for (int i = 0; i < beacon.Length; i++) beacon[i].enabled = isActive;
    }

    public virtual void SetHiddenLights(bool isHidden)
    {
        for (int i = 0; i < beacon.Length; i++) beacon[i].gameObject.SetActive(!isHidden);
    }
}
