/*
 * Kind of text a text-input alert expects: default, email address or digits.
 */
namespace Solrevel.Core
{
    public enum TextInputType
    {
        Default,
        EmailAddress,
        Digit
    }
}
