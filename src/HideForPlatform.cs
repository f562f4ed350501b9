/*
 * Deactivates its object once at start when running on iOS or Android with the matching flag set;
 * other platforms never hide it.
 */
using UnityEngine;

public class HideForPlatform : MonoBehaviour {
    public bool HideOnIOS;
    public bool HideOnAndroid;

    void Start() {
        if (Application.platform == RuntimePlatform.IPhonePlayer && HideOnIOS) {
            gameObject.SetActive(false);
        }

        if (Application.platform == RuntimePlatform.Android && HideOnAndroid) {
            gameObject.SetActive(false);
        }
    }
}
