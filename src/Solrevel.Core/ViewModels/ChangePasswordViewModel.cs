/*
 * Collects a new password twice and sends it through the login data service only when both entries
 * match. The initial-change flag set in Init decides what happens after success. An initial change
 * continues to time tracking, or to PIN creation when no unlock code is set; otherwise the view
 * closes. The password policy text is fetched asynchronously in Start and shown on request.
 */
using System;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using QuasaDex.MvvmCross.Core;
using QuasaDex.Resources.Core;

namespace Solrevel.Core
{
	public class ChangePasswordViewModel : NMViewModel
	{
		#region Fields
		readonly QuasaDex.Misc.Core.Alerts.INMAlertService _alertService;
		readonly ILoginDataService _loginDataService;

		/// <summary>
		/// Null until GetPasswordPolicy completes, so the policy command does nothing before then.
		/// </summary>
		string _passwordPolicy;

		#endregion
		#region Constructors

		public ChangePasswordViewModel(QuasaDex.Misc.Core.Alerts.INMAlertService alertService, ILoginDataService loginDataService)
		{
			_alertService = alertService;
			_loginDataService = loginDataService;
		}

		/// <summary>
		/// Sets the field directly, so no change notification is raised for
		/// IsInitialPasswordChange.
		/// </summary>
		public void Init(bool initialPasswordChange = false)
		{
			_isInitialPasswordChange = initialPasswordChange;
		}

		/// <summary>
		/// Start returns before the policy has arrived; the await resumes later and fills
		/// _passwordPolicy.
		/// </summary>
		public override async void Start()
		{
			base.Start();

			_passwordPolicy = await _loginDataService.GetPasswordPolicy();

		}
		#endregion
		#region Properties
		bool _isInitialPasswordChange = false;
		public bool IsInitialPasswordChange
		{
			get
			{
				return _isInitialPasswordChange;
			}
			set
			{
				_isInitialPasswordChange = value;

				RaisePropertyChanged(() => IsInitialPasswordChange);
			}
		}

		string _newPassword;
		public string NewPassword
		{
			get
			{
				return _newPassword;
			}
			set
			{
				_newPassword = value;

				RaisePropertyChanged(() => NewPassword);
			}
		}

		string _newPasswordConfirm;
		public string NewPasswordConfirm
		{
			get
			{
				return _newPasswordConfirm;
			}
			set
			{
				_newPasswordConfirm = value;

				RaisePropertyChanged(() => NewPasswordConfirm);
			}
		}

		public string NewPasswordHint
		{ get { return "Neues Passwort"; } }

		public string NewPasswordConfirmHint
		{ get { return "Neues Passwort bestätigen"; } }

		#endregion
		#region Commands

		public IMvxCommand ShowPasswordPolicyCommand
		{
			get
			{
				return new MvxCommand(() =>
				{
					if (_passwordPolicy != null)
					{
						_alertService.ShowInfoAlert(NMResources.GetString("change_password_view_password_policy_message_title"), _passwordPolicy, "OK", null, null);
					}
				});
			}
		}

		public IMvxCommand ConfirmPasswordCommand
		{
			get
			{
				return new MvxCommand(() =>
				{
					ChangePassword();
				});
			}
		}

		bool _backendRequestRunning;
		public bool BackendRequestRunning
		{
			get
			{
				return _backendRequestRunning;
			}
			set
			{
				_backendRequestRunning = value;

				RaisePropertyChanged(() => BackendRequestRunning);
			}
		}

		#endregion

		/// <summary>
		/// BackendRequestRunning stays true for the duration of the request and is reset in
		/// finally, even when the call throws. Exceptions are only traced. When the entries don't
		/// match, one alert covers an empty field and another covers differing entries; dismissing
		/// either clears both fields.
		/// </summary>
		async void ChangePassword()
		{
			if (IsPasswordConfirmed())
			{
				BackendRequestRunning = true;
				try
				{
					var result = await _loginDataService.ChangePassword(NewPassword);
					HandleChangePasswordResponse(result);
				}

				catch (Exception ex)
				{
					Mvx.Trace(ex.Message.ToString());
				}
				finally
				{
					BackendRequestRunning = false;
				}
			}
			else
			{
				if (string.IsNullOrEmpty(NewPassword) || string.IsNullOrEmpty(NewPasswordConfirm))
				{
					_alertService.ShowInfoAlert(NMResources.GetString("change_password_view_password_is_empty_message_title"), NMResources.GetString("change_password_view_password_is_empty_message_text"), NMResources.GetString("change_password_view_alert_button_title"), delegate { NewPassword = ""; NewPasswordConfirm = ""; }, null);
				}
				else
				{
					_alertService.ShowInfoAlert(NMResources.GetString("change_password_view_password_change_password_message_title"), NMResources.GetString("change_password_view_password_change_password_message_text"), NMResources.GetString("change_password_view_alert_button_title"), delegate { NewPassword = ""; NewPasswordConfirm = ""; }, null);
				}
			}
		}

		/// <summary>
		/// Both entries must be non-empty and equal by ordinal comparison.
		/// </summary>
		bool IsPasswordConfirmed()
		{
			return (!string.IsNullOrEmpty(NewPassword) && !string.IsNullOrEmpty(NewPasswordConfirm) && (NewPassword.Equals(NewPasswordConfirm)));
		}

		/// <summary>
		/// Statuses other than OK and Failed get no reaction. On Failed, the server's message is
		/// inserted into the alert text, and dismissing it closes the view unless this is the
		/// initial change.
		/// </summary>
		void HandleChangePasswordResponse(ChangePwResultJSON changePwResult)
		{
			if (changePwResult.Status == ChangePwResultStatus.OK)
			{
				if (_isInitialPasswordChange)
				{
					if (_loginDataService.HasLoggedInUserSetAnUnlockCode)
					{
						ShowViewModel<TimeTrackingViewModel>();
					}
					else
					{
						var bundle = new { unlockMode = AppUnlockViewModel.AppUnlockMode.CreatePinMode };
						ShowViewModel<AppUnlockViewModel>(bundle, null, MvxRequestedBy.UserAction);
					}
				}
				else
				{
					Close(this);
				}
			}
			else
			{
				if (changePwResult.Status == ChangePwResultStatus.Failed)
				{
					string alertMessage = string.Format(NMResources.GetString("change_password_view_password_failure_message_text"), changePwResult.Message);
					_alertService.ShowInfoAlert(NMResources.GetString("change_password_view_password_failure_message_title"), alertMessage, NMResources.GetString("change_password_view_alert_button_title"), delegate { if (!_isInitialPasswordChange) { Close(this); } }, null);
				}
			}
		}

	}
}
