/*
 * How the user unlocks the app: by logging in or with a PIN.
 */
namespace Solrevel.Core
{
    public enum UnlockMethod
    {
        Login,
        PIN
    }
}
