/*
 * Exception for an invalid app state; the caller supplies the message text.
 */
using System;

namespace Solrevel.Core
{
	public class InvalidAppStateException : Exception
	{
		public InvalidAppStateException(string message) : base(message)
		{
		}
    }
} // EndOf namespace
