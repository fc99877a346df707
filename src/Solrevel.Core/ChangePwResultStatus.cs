/*
 * Outcome of a password change: success, failure, or an unrecognized status.
 */
namespace Solrevel.Core
{
    public enum ChangePwResultStatus
    {
        OK,
        Failed,
        Unknown
    }
}
