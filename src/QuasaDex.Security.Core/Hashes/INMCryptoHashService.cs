/*
 * Declares a service that returns a SHA-1 hash of a string as a string.
 */
namespace QuasaDex.Security.Core.Hashes
{
	public interface INMCryptoHashService
	{
		string GenerateSHA1Hash (string data);
	}
}
