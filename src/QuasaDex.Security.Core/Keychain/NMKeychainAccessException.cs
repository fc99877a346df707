/*
 * Exception for keychain access failures, with constructors for no message, a message, or a
 * message plus inner exception.
 */
using System;

namespace QuasaDex.Security.Core.Keychain
{
	public class NMKeychainAccessException : Exception
	{
		public NMKeychainAccessException()
		{
		}

		public NMKeychainAccessException(string message)
			: base(message)
		{
		}

		public NMKeychainAccessException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
