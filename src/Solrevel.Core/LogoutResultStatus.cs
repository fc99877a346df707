/*
 * Logout outcome, with only two states: success or failure.
 */
namespace Solrevel.Core
{
    public enum LogoutResultStatus
    {
        OK,
        Failed
    }
}
