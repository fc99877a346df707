/*
 * Returns the color for an order's company, generating one when needed.
 */
namespace Solrevel.Core
{
    public interface ICompanyColorService
    {
        OrderColor GetOrGenerateColorForCompany(Order order);
    }
}
