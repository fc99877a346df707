/*
 * Identifiers for the four order colors: blue, green, red and orange.
 */
namespace Solrevel.Core
{
    public enum OrderColorId
    {
        OrderColorBlue,
        OrderColorGreen,
        OrderColorRed,
        OrderColorOrange
    }
}
