/*
 * Exception for an HTTP response whose status code was not expected; it carries the response and
 * an optional session id.
 */
using System;
using System.Net.Http;

namespace Solrevel.Core
{
    public class BackendException : Exception
    {
        readonly HttpResponseMessage _httpResponseMessage;
        readonly string _sessionId;


        /// <summary>
        /// Used without a response, so HttpResponseMessage and SessionId stay null.
        /// </summary>
        public BackendException()
            : base("Unexpected status code in HTTP response")
        {
        }


        /// <summary>
        /// The message includes the status code and the session id. A null response throws while
        /// this message is being built.
        /// </summary>
        public BackendException(HttpResponseMessage httpResponseMessage, string sessionId = null)
            : base("Unexpected status code in HTTP response: " + httpResponseMessage.StatusCode + ", sessionId: " + sessionId)
        {
            _httpResponseMessage = httpResponseMessage;
            _sessionId = sessionId;
        }


        public HttpResponseMessage HttpResponseMessage
        {
            get { return _httpResponseMessage; }
        }


        public string SessionId
        {
            get { return _sessionId; }
        }
    }
} // EndOf namespace
