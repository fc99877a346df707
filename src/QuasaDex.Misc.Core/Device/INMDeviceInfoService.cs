/*
 * Exposes the running device's platform, form factor, model and OS as read-only values.
 */
namespace QuasaDex.Misc.Core.Device
{
    public interface INMDeviceInfoService
    {
        NMPlatform Platform { get; }
        NMFormFactor FormFactor { get; }
        string Model { get; }
        string OS { get; }
    }
}
