/*
 * Implemented by request objects that build their own form-url-encoded HTTP body.
 */
using System.Net.Http;

namespace Solrevel.Core
{
    public interface IHTTPByteContent
    {
        FormUrlEncodedContent CreateFormUrlEncodedContent();
    }
}
