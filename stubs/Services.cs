// Stands in for the publisher's analytics (QuanoLia), its ad networks' start-up (AdZoneInit) and
// the device's vibration (VibrationUtils): none is here, so each call only logs.
using UnityEngine;

public static class QuanoLia
{
    public static void OnFsShown() => Debug.Log("Analytics: interstitial shown");
    public static void OnRvShown() => Debug.Log("Analytics: rewarded video shown");
}

public static class AdZoneInit
{
    public static void Initialize() => Debug.Log("Ad networks initialized");
}

public static class VibrationUtils
{
    public enum VibrationType { ExtraSmall, Medium }

    public static void Vibrate(VibrationType type) => Debug.Log("Vibrate: " + type);
}
