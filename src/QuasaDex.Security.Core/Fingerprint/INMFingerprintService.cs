/*
 * Declares fingerprint hardware states and a service that reports the state and requests
 * authorization showing a hint text.
 */
using System.Threading;
using System.Threading.Tasks;

namespace QuasaDex.Security.Core.Fingerprint
{
	public enum NMFingerprintHardwareState
	{
		Unavailable,
		AvailableButNotUsable,
		AvailableAndUsable,
		/// <summary>
		/// These three alias the first three members by value, so NotSupported equals Unavailable
		/// and Ready equals AvailableAndUsable in any comparison or switch.
		/// </summary>
		NotSupported = Unavailable,
		NotReady = AvailableButNotUsable,
		Ready = AvailableAndUsable
	}
 
	public interface INMFingerprintService
	{
		NMFingerprintHardwareState FingerprintHardwareState { get; }

		Task<bool> RequestFingerprintAuthorization(string hintText, CancellationToken cancellationToken);
	}
}
