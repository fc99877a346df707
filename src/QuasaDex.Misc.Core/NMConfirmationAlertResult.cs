/*
 * Outcome of an awaited confirmation alert. Declined is the default value.
 */
namespace QuasaDex.Misc.Core
{
    public enum NMConfirmationAlertResult
    {
        Declined,
        Confirmed,
    }
}
