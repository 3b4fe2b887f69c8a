// Stand-ins for outside services: the ad service (ADManger), UMeng analytics (UMengManger), the
// Android immersive-mode plug-in (AN_ImmersiveModeProxy) and the MotionBlur image effect. Each call
// writes one log line and does nothing else; no ad is ever paid for.
using UnityEngine;

public class ADManger
{
    public static readonly ADManger inter = new ADManger();
    public void Init() { Debug.Log("ADManger.Init"); }
    public static void Show() { Debug.Log("ADManger.Show"); }
    public static void Hide() { Debug.Log("ADManger.Hide"); }
    public static void ShowInterstitial() { Debug.Log("ADManger.ShowInterstitial"); }
}

public class UMengManger
{
    public static readonly UMengManger inter = new UMengManger();
    public void Init() { Debug.Log("UMengManger.Init"); }
}

public class AN_ImmersiveModeProxy
{
    public static void enableImmersiveMode() { Debug.Log("AN_ImmersiveModeProxy.enableImmersiveMode"); }
}

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : MonoBehaviour { }
}
