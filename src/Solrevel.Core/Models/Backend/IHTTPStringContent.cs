/*
 * Implemented by request objects that build their own string HTTP body.
 */
using System.Net.Http;


namespace Solrevel.Core
{
    public interface IHTTPStringContent
    {
        StringContent CreateStringContent();
    }
}
