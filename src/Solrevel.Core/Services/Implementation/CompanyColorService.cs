/*
 * Assigns order colors to companies in the order each company is first seen, cycling through four
 * colors.
 */
using System.Collections.Generic;

namespace Solrevel.Core
{
    /// <summary>
    /// Gives each company (client) one of the order colors, the same one for all its orders.
    /// </summary>
    public class CompanyColorService : ICompanyColorService
    {
        private static readonly OrderColorId[] ColorIds =
        {
            OrderColorId.OrderColorBlue,
            OrderColorId.OrderColorGreen,
            OrderColorId.OrderColorRed,
            OrderColorId.OrderColorOrange
        };

        private readonly IDictionary<string, OrderColorId> _colorIdsByCompany = new Dictionary<string, OrderColorId>();

        public OrderColor GetOrGenerateColorForCompany(Order order)
        {
            // ClientId is used first, then ClientName. Orders with neither share one entry keyed
            // by the empty string.
            string company = order.ClientId ?? order.ClientName ?? "";

            // The lock keeps the count and the insert consistent when several callers ask at once.
            lock (_colorIdsByCompany)
            {
                if (!_colorIdsByCompany.TryGetValue(company, out OrderColorId colorId))
                {
                    // The count before insertion picks the color: the first company gets blue, and
                    // the fifth gets blue again (4 % 4 = 0).
                    colorId = ColorIds[_colorIdsByCompany.Count % ColorIds.Length];
                    _colorIdsByCompany[company] = colorId;
                }

                return new OrderColor(colorId);
            }
        }
    }
}
