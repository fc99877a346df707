/*
 * Login outcomes, with ChangePW alongside success, failure and an unrecognized status.
 */
namespace Solrevel.Core
{
    public enum LoginResultStatus
    {
        OK,
        ChangePW,
        Failure,
        Unknown
    }
}
