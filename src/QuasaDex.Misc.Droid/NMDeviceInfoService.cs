/*
 * Reports fixed Android values for a phone; only OS varies, built from the API level, e.g.
 * "Android 28".
 */
using QuasaDex.Misc.Core;
using QuasaDex.Misc.Core.Device;

namespace QuasaDex.Misc.Droid
{
    public class NMDeviceInfoService : INMDeviceInfoService
    {
        public NMPlatform Platform => NMPlatform.Android;

        public NMFormFactor FormFactor => NMFormFactor.Phone;

        public string Model => "Android";

        public string OS => "Android " + (int)Android.OS.Build.VERSION.SdkInt;
    }
}
