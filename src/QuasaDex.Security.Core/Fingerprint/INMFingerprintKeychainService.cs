/*
 * Declares async saving, loading and removal of passwords by key, plus a flag for keychain access;
 * only save and load take a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace QuasaDex.Security.Core.Fingerprint
{
	public interface INMFingerprintKeychainService
	{
		Task SavePassword (string key, string password, CancellationToken cancellationToken);

		Task<string> LoadPassword (string key, CancellationToken cancellationToken);

		Task RemovePassword (string key);

		bool CanAccessKeychain { get; }
	}
}
