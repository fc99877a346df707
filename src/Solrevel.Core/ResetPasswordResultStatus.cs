/*
 * Outcome of a password reset request: success, failure, or unrecognized.
 */
namespace Solrevel.Core
{
    public enum ResetPasswordResultStatus
    {
        OK,
        Failure,
        Unknown
    }
}
