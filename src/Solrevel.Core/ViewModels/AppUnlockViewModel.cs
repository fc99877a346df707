/*
 * Drives a four-digit PIN pad in two modes: unlocking with the stored unlock code, or creating a
 * new code over two pages. Digits arrive through the append methods. Each setter for PinString or
 * PinConfirmationString raises its change notifications and then checks whether four digits are
 * present. The fourth digit triggers verification, a switch to the confirmation page, or saving
 * the new code. A correct or overridden unlock leads to time tracking, or back to this view model
 * in create mode when no code is set yet.
 */
using MvvmCross.Core.ViewModels;
using QuasaDex.MvvmCross.Core;
using QuasaDex.Resources.Core;

namespace Solrevel.Core
{
	public class AppUnlockViewModel : NMViewModel
	{
		#region Constants

		/// <summary>
		/// PinUnlockMode checks against the stored code; CreatePinMode asks for the new code twice.
		/// </summary>
		public enum AppUnlockMode
		{
			PinUnlockMode,
			CreatePinMode
		}

		#endregion


		#region Fields

		string _pinString = "";
		string _pinConfirmationString = "";
		readonly ILoginDataService _loginDataService;
		readonly QuasaDex.Misc.Core.Alerts.INMAlertService _alertService;
		readonly QuasaDex.Misc.Core.Device.INMDeviceInfoService _deviceInfoService;
		AppUnlockMode _appUnlockMode;
		/// <summary>
		/// Index of the visible pad page: 0 is the first entry, 1 is the confirmation.
		/// </summary>
		int _pagerSite;

		#endregion


		#region Initialization

		public AppUnlockViewModel(ILoginDataService loginDataService, QuasaDex.Misc.Core.Alerts.INMAlertService alertService, QuasaDex.Misc.Core.Device.INMDeviceInfoService deviceInfoService)
		{
			_loginDataService = loginDataService;
			_alertService = alertService;
			_deviceInfoService = deviceInfoService;
		}

		/// <summary>
		/// Receives the mode as a navigation parameter and defaults to unlocking; assigning through
		/// the property also refreshes both headers.
		/// </summary>
		public void Init(AppUnlockMode unlockMode = AppUnlockMode.PinUnlockMode)
		{
			AppUnlockModus = unlockMode;
		}

		#endregion


		#region properties

		public AppUnlockMode AppUnlockModus
		{
			get
			{
				return _appUnlockMode;
			}
			// Both header strings depend on the mode, so they are re-raised with it.
			set
			{
				_appUnlockMode = value;
				RaisePropertyChanged(() => AppUnlockModus);
				RaisePropertyChanged(() => FirstNumberPadHeaderString);
				RaisePropertyChanged(() => SecondNumberPadHeaderString);
			}
		}

		public string FirstNumberPadHeaderString
		{
			get
			{
				if (AppUnlockModus == AppUnlockMode.PinUnlockMode)
				{
					return NMResources.GetString("app_unlock_view_enter_pin");
				}
				return NMResources.GetString("app_unlock_view_enter_new_pin");
			}
		}

		/// <summary>
		/// Empty in unlock mode, where only the first pad is used.
		/// </summary>
		public string SecondNumberPadHeaderString
		{
			get
			{
				if (AppUnlockModus == AppUnlockMode.PinUnlockMode)
				{
					return "";
				}
				return NMResources.GetString("app_unlock_view_confirm_new_pin");
			}
		}

		public bool CanDeleteLastPinCharacter
		{
			get
			{
				return PinStringLength > 0;
			}
		}

		public int PinStringLength
		{
			get
			{
				return PinString.Length;
			}
		}

		public string PinString
		{
			get
			{
				return _pinString;
			}
			// Every assignment runs UpdateForCurrentPin. Clearing to "" does nothing further
			// because the length is not four.
			set
			{
				_pinString = value;

				RaisePropertyChanged(() => PinString);
				RaisePropertyChanged(() => PinStringLength);
				RaisePropertyChanged(() => CanDeleteLastPinCharacter);

				UpdateForCurrentPin();
			}
		}

		public bool CanDeleteLastPinConfirmationCharacter
		{
			get
			{
				return PinConfirmStringLength > 0;
			}
		}

		public int PinConfirmStringLength
		{
			get
			{
				return PinConfirmationString.Length;
			}
		}

		public string PinConfirmationString
		{
			get
			{
				return _pinConfirmationString;
			}
			set
			{
				_pinConfirmationString = value;

				RaisePropertyChanged(() => PinConfirmationString);
				RaisePropertyChanged(() => PinConfirmStringLength);
				RaisePropertyChanged(() => CanDeleteLastPinConfirmationCharacter);

				UpdateForCurrentPinConfirmation();
			}
		}

		public int PagerSite
		{
			get
			{
				return _pagerSite;
			}
			set
			{
				_pagerSite = value;
				RaisePropertyChanged(() => PagerSite);
			}
		}

		#endregion


		#region Commands

		public IMvxCommand DeleteLastPinCharacter
		{
			get
			{
				return new MvxCommand(() =>
				{
					if (PinString.Length > 0)
					{
						PinString = PinString.Substring(0, PinString.Length - 1);
					}
				});
			}
		}

		public IMvxCommand DeleteLastPinConfirmationCharacter
		{
			get
			{
				return new MvxCommand(() =>
				{
					if (PinConfirmationString.Length > 0)
					{
						PinConfirmationString = PinConfirmationString.Substring(0, PinConfirmationString.Length - 1);
					}
				});
			}
		}

		public IMvxCommand ShowLoginViewCommand
		{
			get
			{
				return new MvxCommand(() =>
				{
					ShowViewModel<LoginViewModel>();
				});
			}
		}

		public IMvxCommand LogoutCommand
		{
			get
			{
				return new MvxCommand(() =>
				{
					_loginDataService.DoLogout();
					ShowViewModel<LoginViewModel>();
				});
			}
		}

		/// <summary>
		/// Appends only while fewer than four characters are stored, so further taps after the
		/// fourth digit are ignored.
		/// </summary>
		public void EnterPinAppendCharToString(string charakter)
		{
			if (_pinString.Length < 4)
			{
				PinString += charakter;
			}
		}

		public void ConfirmPinAppendCharToString(string charakter)
		{
			if (_pinConfirmationString.Length < 4)
			{
				PinConfirmationString += charakter;
			}
		}

		#endregion

		/// <summary>
		/// Bypasses the PIN check and continues as after a correct entry.
		/// </summary>
		public void OverridePinUnlock()
		{
			HandleSuccessfulUnlock();
		}

		/// <summary>
		/// Example: in unlock mode with stored code 1234, entering 1, 2, 3, 4 unlocks. Any other
		/// four digits show an alert and clear both fields. In create mode the fourth digit only
		/// moves the pager to page 1.
		/// </summary>
		void UpdateForCurrentPin()
		{
			if (_pinString.Length == 4)
			{
				if (AppUnlockModus == AppUnlockMode.PinUnlockMode)
				{
					if (ConfirmEnteredPIN(_pinString))
					{
						HandleSuccessfulUnlock();
					}
					else
					{
						_alertService.ShowInfoAlert(NMResources.GetString("app_unlock_view_alert_wrong_pin_title"), NMResources.GetString("app_unlock_view_alert_wrong_pin_message"), "OK", null, null);
						ResetEnteredPins();
					}
				}
				else
				{
					PagerSite = 1;
				}
			}
		}

		/// <summary>
		/// The anonymous bundle's unlockMode property is passed as the Init parameter of the new
		/// instance.
		/// </summary>
		void HandleSuccessfulUnlock()
		{
			if (_loginDataService.HasLoggedInUserSetAnUnlockCode)
			{
				ShowViewModel<TimeTrackingViewModel>();
			}
			else
			{
				var bundle = new { unlockMode = AppUnlockMode.CreatePinMode };
				ShowViewModel<AppUnlockViewModel>(bundle, null, MvxRequestedBy.UserAction);
			}
		}

		/// <summary>
		/// Acts only in create mode once four confirmation digits are in. Matching codes are stored
		/// with PIN as the unlock method; a mismatch clears both fields and returns to page 0.
		/// </summary>
		void UpdateForCurrentPinConfirmation()
		{
			if ((_pinConfirmationString.Length == 4) && (AppUnlockModus == AppUnlockMode.CreatePinMode))
			{
				if (ConfirmNewPIN())
				{
					_loginDataService.UnlockMethod = UnlockMethod.PIN;
					_loginDataService.UnlockCode = PinConfirmationString;

					ShowViewModel<TimeTrackingViewModel>();
				}
				else
				{
					_alertService.ShowInfoAlert(NMResources.GetString("app_unlock_view_alert_different_pins_title"), NMResources.GetString("app_unlock_view_alert_different_pins_message"), "OK", null, null);
					ResetEnteredPins();
					PagerSite = 0;
				}
			}
		}

		bool ConfirmNewPIN()
		{
			if (!string.IsNullOrEmpty(_pinString) &&
								!string.IsNullOrEmpty(_pinConfirmationString) &&
																_pinString.Equals(_pinConfirmationString))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// An empty or missing stored code never matches.
		/// </summary>
		bool ConfirmEnteredPIN(string enteredPIN)
		{
			if (!string.IsNullOrEmpty(_loginDataService.UnlockCode) &&
								enteredPIN.Equals(_loginDataService.UnlockCode))
			{
				return true;
			}
			return false;
		}

		void ResetEnteredPins()
		{
			PinString = "";
			PinConfirmationString = "";
		}
	}
}
