/*
 * Lists the two ways of unlocking the app, a PIN or a username and password login, and marks the
 * one currently stored in the login data service as selected. Init builds the list. Choosing an
 * entry runs that entry's callback through DetailCommand, which navigates either to PIN creation
 * or to the login screen in confirm-to-switch mode. UnlockMethodListItem pairs a title and a
 * selection flag with the callback that performs the navigation. On iOS the PIN label also
 * mentions Touch ID unless the fingerprint hardware is reported as unavailable.
 */
using System;
using QuasaDex.MvvmCross.Core;
using QuasaDex.Misc.Core;
using QuasaDex.Misc.Core.Version;
using QuasaDex.Network.Core.Reachability;
using MvvmCross.Core.ViewModels;
using QuasaDex.Resources.Core;
using QuasaDex.Misc.Core.Alerts;
using System.Collections.Generic;
using MvvmCross.Platform;
using QuasaDex.Misc.Core.Device;
using QuasaDex.Security.Core.Fingerprint;

namespace Solrevel.Core
{
    public class LoginMethodViewModel : NMViewModel
    {
        #region Member
        private readonly ILoginDataService _loginDataService;
        private readonly INMDeviceInfoService _deviceInfoService;
        private IList<UnlockMethodListItem> _items;
        #endregion

        #region Constructor
        public LoginMethodViewModel(ILoginDataService loginDataService, INMDeviceInfoService deviceInfoService)
        {
            _loginDataService = loginDataService;
            _deviceInfoService = deviceInfoService;
        }
        #endregion

        #region Init
        /// <summary>
        /// Must run before the view reads Items, which stays null until then. Calling it again
        /// replaces the whole list and raises a change notification.
        /// </summary>
        public void Init()
        {
            var items = new List<UnlockMethodListItem>();

            var pinText = NMResources.GetString("login_art_view_pin_item_text");
            // Because && short-circuits, the fingerprint service is resolved from the container
            // only on iOS. Any hardware state other than Unavailable switches to the PIN-and-Touch
            // ID label.
            if (_deviceInfoService.Platform == NMPlatform.iOS 
                && Mvx.Resolve<INMFingerprintService>().FingerprintHardwareState != NMFingerprintHardwareState.Unavailable)
            {
                pinText = NMResources.GetString("login_art_view_pin_and_touchid_item_text");
            }

            // Selected is fixed when the item is created from the stored unlock method. If the
            // method changes later, the flag does not follow until Init runs again.
            items.Add(new UnlockMethodListItem(pinText, _loginDataService.UnlockMethod == UnlockMethod.PIN, (UnlockMethodListItem selectItem) => 
            {
                ShowViewModel<AppUnlockViewModel>(new { unlockMode = AppUnlockViewModel.AppUnlockMode.CreatePinMode }, null, MvxRequestedBy.UserAction);
            }, ""));

            items.Add(new UnlockMethodListItem(NMResources.GetString("login_art_view_username_item_text"), _loginDataService.UnlockMethod == UnlockMethod.Login, (UnlockMethodListItem selectItem) =>
            {
                // LoginViewModel.Init receives the flag through the anonymous object's property
                // name, so that name must match the Init parameter.
                ShowViewModel<LoginViewModel>(new { isConfirmingLoginToSwitchUnlockMethod = true }, null, MvxRequestedBy.UserAction);
            }, ""));

            Items = items;
        }
        #endregion

        #region Properties
        public IList<UnlockMethodListItem> Items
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
        #endregion

        #region Commands
        /// <summary>
        /// Expects a non-null item. It forwards to the item's own ClickCommand, which ignores its
        /// parameter and runs the item's callback.
        /// </summary>
        public IMvxCommand DetailCommand 
        {
            get 
            {
                return new MvxCommand<UnlockMethodListItem> ((UnlockMethodListItem item) => 
                {
                    item.ClickCommand.Execute();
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
    }

    /// <summary>
    /// List entry for one unlock method. Title, icon, selection and callback are set once in the
    /// constructor and are read-only afterwards.
    /// </summary>
    public class UnlockMethodListItem : MvxNotifyPropertyChanged
    {
        public UnlockMethodListItem(string title, bool isSelected, Action<UnlockMethodListItem> itemClickedAction, string icon = null)
        {
            Title = title;
            Selected = isSelected;
            ItemClickedAction = itemClickedAction;
            Icon = icon;
        }

        public string Icon {
            get;
            private set;
        }

        public string Title {
            get;
            private set;
        }

        public Action<UnlockMethodListItem> ItemClickedAction {
            get;
            private set;
        }

        public bool Selected {
            get;
            private set;
        }

        /// <summary>
        /// Each get builds a fresh command. The command's parameter is unused: the callback always
        /// receives this item, and nothing happens when no callback was given.
        /// </summary>
        public IMvxCommand ClickCommand 
        {
            get 
            {
                return new MvxCommand<UnlockMethodListItem> ((UnlockMethodListItem item) => 
                {
			        if (ItemClickedAction != null) 
                    {
				        ItemClickedAction (this);
			        }
		        });
            }
        }
    }
}
