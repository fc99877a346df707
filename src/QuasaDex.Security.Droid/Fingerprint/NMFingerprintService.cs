/*
 * Answers fingerprint requests by asking the UI service for a helper, starting it listening and
 * exposing the outcome as a Task<bool>. Hardware state is read from FingerprintManagerCompat and
 * the KeyguardManager on each access. One TaskCompletionSource is shared by the helper's success,
 * failure and cancel handlers and by the token callback. Whichever of these runs first completes
 * it and clears the field, so later signals do nothing. While the field is set, further requests
 * get the same pending task, and no second helper is started.
 */
using System.Threading;
using System.Threading.Tasks;
using Android.Support.V4.Hardware.Fingerprint;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using QuasaDex.Security.Core.Fingerprint;

namespace QuasaDex.Security.Droid.Fingerprint
{
    public class NMFingerprintService : INMFingerprintService
    {
        private readonly INMFingerprintUiServiceAndroid _fingerprintUiService;
        private readonly FingerprintManagerCompat _fingerprintManager;
        private readonly Android.App.KeyguardManager _keyguardManager;
        /// <summary>
        /// Non-null only while a request is pending.
        /// </summary>
        private TaskCompletionSource<bool> _authenticateWithFingerprintCompletionSource;

        public NMFingerprintService(INMFingerprintUiServiceAndroid fingerprintUiService)
        {
            _fingerprintUiService = fingerprintUiService;
            _fingerprintManager = FingerprintManagerCompat.From(ApplicationContext);
            _keyguardManager = (Android.App.KeyguardManager)ApplicationContext.GetSystemService(Android.Content.Context.KeyguardService);
        }

        private Android.Content.Context ApplicationContext
        {
            get
            {
                // Resolved from MvvmCross on each access, so IMvxAndroidGlobals must be registered
                // before this service is constructed.
                var globals = Mvx.Resolve<IMvxAndroidGlobals>();
                return globals.ApplicationContext;
            }
        }

        public NMFingerprintHardwareState FingerprintHardwareState
        {
            get
            {
                var isFingerprintSupported = _fingerprintManager.IsHardwareDetected;

                if (!isFingerprintSupported)
                {
                    return NMFingerprintHardwareState.NotSupported;
                }

                else if (_keyguardManager.IsKeyguardSecure && _fingerprintManager.HasEnrolledFingerprints)
                {
                    // Ready needs a secure lock screen and at least one enrolled fingerprint;
                    // hardware that lacks either gives NotReady.
                    return NMFingerprintHardwareState.Ready;
                }

                else
                {
                    return NMFingerprintHardwareState.NotReady;
                }
            }
        }

        public Task<bool> RequestFingerprintAuthorization(string hintText, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Three cases: Ready with nothing pending starts a new request; not Ready returns
            // false at once; Ready with a request pending returns that pending task.
            if (FingerprintHardwareState == NMFingerprintHardwareState.Ready && _authenticateWithFingerprintCompletionSource == null)
            {
                var fingerprintUiHelper = _fingerprintUiService.CreateFingerprintUiHelper();
                _authenticateWithFingerprintCompletionSource = new TaskCompletionSource<bool>();
                var task = _authenticateWithFingerprintCompletionSource.Task;
                fingerprintUiHelper.HintText = hintText;

                fingerprintUiHelper.AuthenticationSucceeded += (sender, e) =>
                {
                    if (_authenticateWithFingerprintCompletionSource != null)
                    {
                        _authenticateWithFingerprintCompletionSource.SetResult(true);
                        _authenticateWithFingerprintCompletionSource = null;
                    }
                };

                fingerprintUiHelper.AuthenticationFailed += (sender, e) =>
                {
                    if (_authenticateWithFingerprintCompletionSource != null)
                    {
                        // A failed match completes with false, not with an exception.
                        _authenticateWithFingerprintCompletionSource.SetResult(false);
                        _authenticateWithFingerprintCompletionSource = null;
                    }
                };

                fingerprintUiHelper.AuthenticationCanceled += (sender, e) =>
                {
                    if (_authenticateWithFingerprintCompletionSource != null)
                    {
                        // A cancel from the helper faults the task with TaskCanceledException, so
                        // awaiting callers must catch it rather than read a result.
                        _authenticateWithFingerprintCompletionSource.SetException(new TaskCanceledException());
                        _authenticateWithFingerprintCompletionSource = null;
                    }
                };

                cancellationToken.Register(() =>
                {
                    if (_authenticateWithFingerprintCompletionSource != null)
                    {
                        // The sensor is stopped here because this cancel comes from the token, not
                        // from the helper.
                        fingerprintUiHelper.StopListening();
                        _authenticateWithFingerprintCompletionSource.SetException(new TaskCanceledException());
                        _authenticateWithFingerprintCompletionSource = null;
                    }
                });

                fingerprintUiHelper.StartListening(null);

                return task;
            }

            else if (FingerprintHardwareState != NMFingerprintHardwareState.Ready)
            {
                return Task.FromResult(false);
            }

            // Reached only when the state is Ready and a request is pending, so every caller
            // shares one outcome.
            return _authenticateWithFingerprintCompletionSource.Task;
        }
    }
}
