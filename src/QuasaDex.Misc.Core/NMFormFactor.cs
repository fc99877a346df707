/*
 * Size class reported by INMDeviceInfoService.FormFactor: phone or tablet.
 */
namespace QuasaDex.Misc.Core
{
    public enum NMFormFactor
    {
        Phone,
        Tablet,
    }
}
