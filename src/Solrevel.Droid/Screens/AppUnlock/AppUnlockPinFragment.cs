/*
 * Fills in the shared PIN pad for entering a PIN, and adds fingerprint unlock in PIN-unlock mode
 * only. In that mode OnActivityCreated shows the login button container, and each OnResume starts
 * a fingerprint request whose success calls OverridePinUnlock. OnPause cancels any pending request
 * whenever the page leaves the foreground. In other modes the container is hidden and no
 * fingerprint is asked for.
 */
using System.Threading;
using System.Threading.Tasks;
using Android.Views;
using MvvmCross.Platform;
using QuasaDex.Security.Core.Fingerprint;
using Solrevel.Core;

namespace Solrevel.Droid
{
	/// <summary>
	/// The first PIN pad: enter the PIN (or a new one). To unlock, a recognised fingerprint does as well where the
	/// phone's sensor is ready.
	/// </summary>
	public class AppUnlockPinFragment : AppUnlockNumberPadFragment
	{
		private CancellationTokenSource _fingerprintCancellation;

		protected override int LayoutId => Resource.Layout.AppUnlockPinView;

		protected override int[] DigitButtonIds => new[]
		{
			Resource.Id.app_unlock_enter_button0, Resource.Id.app_unlock_enter_button1, Resource.Id.app_unlock_enter_button2,
			Resource.Id.app_unlock_enter_button3, Resource.Id.app_unlock_enter_button4, Resource.Id.app_unlock_enter_button5,
			Resource.Id.app_unlock_enter_button6, Resource.Id.app_unlock_enter_button7, Resource.Id.app_unlock_enter_button8,
			Resource.Id.app_unlock_enter_button9
		};

		protected override int EnteredDigitsViewId => Resource.Id.pinstringLengthVisualizer;

		protected override string EnteredDigitsCountPropertyName => nameof(AppUnlockViewModel.PinStringLength);

		protected override int EnteredDigitsCount => ViewModel.PinStringLength;

		/// <summary>
		/// Read afresh on each call: the button follows the mode at OnActivityCreated, and the
		/// fingerprint request follows the mode at each OnResume.
		/// </summary>
		private bool IsUnlocking => ViewModel.AppUnlockModus == AppUnlockViewModel.AppUnlockMode.PinUnlockMode;

		public override void OnActivityCreated(Android.OS.Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			View.FindViewById(Resource.Id.loginButtonContainer).Visibility = IsUnlocking ? ViewStates.Visible : ViewStates.Gone;
		}

		public override void OnResume()
		{
			base.OnResume();

			if (IsUnlocking)
			{
				RequestFingerprintUnlock();
			}
		}

		public override void OnPause()
		{
			base.OnPause();

			_fingerprintCancellation?.Cancel();
			_fingerprintCancellation = null;
		}

		/// <summary>
		/// Started from OnResume and never awaited; the cancel in OnPause ends it through the
		/// TaskCanceledException caught below.
		/// </summary>
		private async void RequestFingerprintUnlock()
		{
			var fingerprintService = Mvx.Resolve<INMFingerprintService>();
			if (fingerprintService.FingerprintHardwareState != NMFingerprintHardwareState.Ready)
			{
				// Without a ready sensor no token is created, so OnPause has nothing to cancel and
				// the PIN pad is the only way in.
				return;
			}

			_fingerprintCancellation = new CancellationTokenSource();
			try
			{
				if (await fingerprintService.RequestFingerprintAuthorization(GetString(Resource.String.FingerprintDialogDescription), _fingerprintCancellation.Token))
				{
					ViewModel.OverridePinUnlock();
				}
			}
			catch (TaskCanceledException)
			{
				// the user chose the PIN pad
			}
		}
	}
}
