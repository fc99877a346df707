/*
 * Platform value reported by INMDeviceInfoService.Platform: iOS or Android.
 */
namespace QuasaDex.Misc.Core
{
    public enum NMPlatform
    {
        iOS,
        Android
    }
}
