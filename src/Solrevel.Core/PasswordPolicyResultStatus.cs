/*
 * Password policy request outcome, with no explicit failure member, only Unknown.
 */
namespace Solrevel.Core
{
    public enum PasswordPolicyResultStatus
    {
        Ok,
        Unknown
    }
}
