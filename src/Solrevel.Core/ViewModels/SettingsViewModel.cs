/*
 * Backs the settings screen: a fixed list of four entries, the app version, and the logged-in
 * username. The entries are terms of use, unlock method, change password and log out. Init builds
 * the list, and each SettingsListItem carries the navigation action that DetailCommand or the
 * item's own ClickCommand runs. The terms of use are requested without accept and reject buttons.
 * Logging out starts the service logout and then shows the login screen.
 */
using QuasaDex.MvvmCross.Core;
using QuasaDex.Misc.Core.Version;
using QuasaDex.Misc.Core.Alerts;
using QuasaDex.Resources.Core;
using MvvmCross.Core.ViewModels;
using System.Collections.Generic;
using System;

namespace Solrevel.Core
{
    public class SettingsViewModel : NMViewModel
    {
        #region Member
        private readonly INMVersionService _versionService;
        private readonly ILoginDataService _loginDataService;
        private IList<SettingsListItem> _items;
        #endregion

        #region Constructor
        public SettingsViewModel(INMVersionService versionService, ILoginDataService loginDataService)
        {
            _versionService = versionService;
            _loginDataService = loginDataService;
        }
        #endregion

        #region Init
        /// <summary>
        /// Must run before the view reads Items. Each call replaces the list with a new one of four
        /// items.
        /// </summary>
        public void Init()
        {
            var items = new List<SettingsListItem>();

            items.Add(new SettingsListItem(NMResources.GetString("settings_view_term_of_use_item_text"), () =>
            {
                ShowViewModel<TermsOfServiceViewModel>(new DetailParameter() { ShowAcceptAndRejectOptions = false });
            }));

            items.Add(new SettingsListItem(NMResources.GetString("settings_view_login_art_item_text"), () =>
            {
                // Goes straight to PIN creation rather than offering the choice that
                // LoginMethodViewModel shows.
                ShowViewModel<AppUnlockViewModel>(new { unlockMode = AppUnlockViewModel.AppUnlockMode.CreatePinMode }, null, MvxRequestedBy.UserAction);
            }));

            items.Add(new SettingsListItem(NMResources.GetString("settings_view_change_password_item_text"), () =>
            {
                ShowViewModel<ChangePasswordViewModel>();
            }));

            items.Add(new SettingsListItem(NMResources.GetString("settings_view_logout_item_text"), () =>
            {
                // DoLogout is not awaited, so the login screen is shown while the logout may still
                // be running.
                DoLogout();
                ShowViewModel<LoginViewModel>();
            }));

            Items = items;
        }
        #endregion

        #region Properties
        public IList<SettingsListItem> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        /// <summary>
        /// Puts the version string into placeholder {0} of the resource format on each get.
        /// </summary>
        public string CurrentVersion
        {
            get
            {
                return String.Format(NMResources.GetString("settings_view_version_text_format"), _versionService.CurrentVersionString);
            }
        }

        /// <summary>
        /// Read from the service on each get. It raises no change notification.
        /// </summary>
        public string CurrentUsername
        {
            get
            {
                return _loginDataService.LoggedInUsername;
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Expects a non-null item and runs its action only when one was given.
        /// </summary>
        public IMvxCommand DetailCommand
        {
            get
            {
                return new MvxCommand<SettingsListItem>((SettingsListItem item) =>
                {
                    if (item.Action != null)
                    {
                        item.Action.Invoke();
                    }
                });
            }
        }

        public IMvxCommand CloseCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Close(this);
                });
            }
        }
        #endregion

        #region Method
        private async void DoLogout() 
        {
            await _loginDataService.DoLogout();
        }
        #endregion
    }

    /// <summary>
    /// Plain list entry that, unlike UnlockMethodListItem, raises no property notifications.
    /// Selected is settable but is not read in this view model.
    /// </summary>
    public class SettingsListItem
    {
        public SettingsListItem(string title, Action action, string icon = null)
        {
            Title = title;
            Action = action;
            Icon = icon;
        }

        public string Icon { get; private set; }
        public string Title { get; private set; }
        public Action Action { get; private set; }
        public bool Selected { get; set; }

        /// <summary>
        /// Builds a new command on each get that runs the stored action if there is one.
        /// </summary>
        public IMvxCommand ClickCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    if (Action != null)
                    {
                        Action.Invoke();
                    }
                });
            }
        }
    }
}
