/*
 * Outcome of an awaited info alert: Confirmed, the default, or DismissedWithConfirm.
 */
namespace QuasaDex.Misc.Core
{
    public enum NMInfoAlertResult
    {
        Confirmed,
        DismissedWithConfirm
    }
}
