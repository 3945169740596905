/*
 * Shows a target object once the shared rewarded video reports that an ad has loaded. The load
 * callback only sets a flag, and LateUpdate does the activation on the frame loop and then clears
 * the flag.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ADSButtonLoader : MonoBehaviour
{
    public GameObject go;
    private bool active;

    private void OnEnable()
    {
        GoogleMobileADS.Instance.rewardBasedVideo.OnAdLoaded
            += ActivateButton;
    }

    private void OnDisable()
    {
        GoogleMobileADS.Instance.rewardBasedVideo.OnAdLoaded
            -= ActivateButton;
    }

    private void ActivateButton(object sender, EventArgs eventArgs)
    {
        active = true;
    }

    private void LateUpdate()
    {
        if (active)
        {
            if (!go.activeSelf)
                go.SetActive(true);
            active = false;
        }
    }
}
