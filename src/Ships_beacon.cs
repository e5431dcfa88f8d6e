/*
 * Controls one lens flare on the same object, fading it each frame by its distance from the main
 * camera and optionally flashing it. Start enables it only when DayTime or UseFog is set, with fog
 * cutting reach and intensity to 68 percent. Update turns it off when out of view or past the
 * reach. Otherwise it computes the distance brightness and either applies it directly or runs a
 * flash cycle: a dark pause, then flashTimes pulses that ramp up, hold and ramp down.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_Beacon : MonoBehaviour
{
    private LensFlare beacon;
    private Transform mainCam;
    public float maxIntensity;
    public float minDistance;
    public float maxDistance;
    public Vector3 instantPos;
    public int flashTimes;
    public float lightTime;
    public float darkTime;
    private int flesher;
    private bool fleshing;
    private bool lightUp;
    private float ltTimer;
    private float dkTimer;
    private float bright;
    private bool beaconLight;
    private float maxDis;
    private float maxInt;

    public virtual void Start()
    {
        beacon = (LensFlare) transform.GetComponent(typeof(LensFlare));
        mainCam = Camera.main.transform;
        if (PlayerPrefs.GetInt("DayTime") > 0 || PlayerPrefs.GetInt("UseFog") > 0)
        {
            if ((Light) transform.GetComponent(typeof(Light)) != null && (Wars_ShipStatus) transform.root.GetComponent(typeof(Wars_ShipStatus)) != null && ((Wars_ShipStatus) transform.root.GetComponent(typeof(Wars_ShipStatus))).isPlayer) ((Light) transform.GetComponent(typeof(Light))).enabled = true;
            if (beacon == null) return;
            beacon.enabled = true;
            beaconLight = true;
            maxDis = PlayerPrefs.GetInt("UseFog") <= 0 ? maxDistance : maxDistance * 0.68f;
            maxInt = PlayerPrefs.GetInt("UseFog") <= 0 ? maxIntensity : maxIntensity * 0.68f;
        }
        if (mainCam == null) mainCam = Camera.main.transform;
        // Any flash setting starts the flare dark, though flashing runs only when all three
        // settings are non-zero.
        if (flashTimes != 0 || darkTime != 0 || lightTime != 0) beacon.brightness = 0;
    }

    public virtual void Update()
    {
        if (!beaconLight) return;
        instantPos = mainCam.camera.WorldToViewportPoint(transform.position);
        // Viewport coordinates outside 0 to 1, or a point behind the camera, count as out of view.
        if (instantPos.x < 0 || instantPos.x > 1.0f || instantPos.y < 0 || instantPos.y > 1.0f || !(instantPos.z >= 0))
        {
            beacon.brightness = 0;
            beacon.enabled = false;
        }
        else
        {
            instantPos.z = Mathf.Abs(instantPos.z);
            if (!(instantPos.z < maxDis))
            {
                beacon.brightness = 0;
                beacon.enabled = false;
            }
            else
            {
                beacon.enabled = true;
                float new_bright = default(float);
                // Brightness falls off quadratically from full at minDistance to zero at the reach
                // limit. For example, with maxDis 100, minDistance 20 and z 60, the span is 80,
                // giving (100-60)/80 = 0.5, squared to 0.25 of maxInt. Zero or equal distances
                // skip the curve and give full brightness.
                if (!(instantPos.z < minDistance) && maxDis != 0 && minDistance != 0 && maxDis != minDistance)
                {
                    instantPos.z = instantPos.z <= maxDis ? instantPos.z : maxDis;
                    new_bright = maxInt * Mathf.Pow((maxDis - instantPos.z) / (maxDis - minDistance), 2.0f);
                }
                else new_bright = maxInt;
                // A zero in any of flashTimes, darkTime or lightTime turns flashing off and shows
                // the distance brightness directly.
                if (flashTimes == 0 || darkTime == 0 || lightTime == 0) beacon.brightness = new_bright;
                else
                {
                    if (!fleshing)
                    {
                        // Dark phase: after darkTime seconds the pulses begin.
                        dkTimer += 1.0f * Time.deltaTime;
                        if (!(dkTimer <= darkTime))
                        {
                            fleshing = true;
                            dkTimer = 0;
                        }
                    }
                    else if (lightUp)
                    {
                        // Hold phase: after lightTime seconds at peak, brightness falls by five
                        // times the target per second, reaching zero in about 0.2 seconds. Each
                        // return to zero counts one pulse, and after flashTimes pulses the dark
                        // phase starts again.
                        ltTimer += 1.0f * Time.deltaTime;
                        if (!(ltTimer <= lightTime))
                        {
                            bright -= 5.0f * new_bright * Time.deltaTime;
                            if (!(bright > 0))
                            {
                                bright = 0;
                                flesher += 1;
                                lightUp = false;
                                ltTimer = 0;
                                if (flesher >= flashTimes)
                                {
                                    flesher = 0;
                                    fleshing = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Ramp-up runs at the same rate, and reaching the target switches to the
                        // hold phase.
                        bright += 5.0f * new_bright * Time.deltaTime;
                        if (!(bright < new_bright)) lightUp = true;
                    }
                    beacon.brightness = bright;
                }
            }
        }
    }
}
