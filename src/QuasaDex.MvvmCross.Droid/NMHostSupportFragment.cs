/*
 * Defines a fragment that can host the fragments of other view models. It registers with the
 * resolved INMSupportFragmentHostsSupportingPresenter, and the presenter routes show and close
 * requests to it through INMSupportFragmentHost. Requests that arrive before OnActivityCreated are
 * queued and replayed at that point through ShowRequestImmediately, which subclasses override
 * along with the Can methods. Start, stop and hidden-state changes become single OnShown and
 * OnHidden calls, which forward to the view model's appear and disappear hooks. Whether the
 * fragment was visible is kept across recreation.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using QuasaDex.MvvmCross.Core;
using QuasaDex.MvvmCross.Droid.Fragging;

namespace QuasaDex.MvvmCross.Droid
{
	/// <summary>
	/// The presenter offers a request with CanShowRequest, then the host either serves it from
	/// cache through ShowCachedFragmentIfAvailable or receives a new fragment through ShowRequest.
	/// Closing follows the same pattern with CanCloseViewModel and CloseViewModel.
	/// </summary>
	public interface INMSupportFragmentHost
	{
		bool CanShowRequest(MvxViewModelRequest request);

		bool ShowCachedFragmentIfAvailable(MvxViewModelRequest request);

		void ShowRequest(MvxViewModelRequest request, Fragment fragment);

		bool CanCloseViewModel(IMvxViewModel viewModel);

		void CloseViewModel(IMvxViewModel viewModel);
	}

	[MvxOwnedViewModelFragment]
	public class NMHostSupportFragment : NMSupportFragment, INMSupportFragmentHost
	{
		private const string LogTag = nameof(NMHostSupportFragment);

		private const string IsVisibleSavedStateKey = "IsVisibleSavedStateKey";
		
		/// <summary>
		/// Defaults to true so a fresh fragment reports shown on its first start. After recreation
		/// it holds the IsVisible value saved in OnSaveInstanceState.
		/// </summary>
		private bool _wasFragmentVisibleBeforeDestroy = true;
		/// <summary>
		/// Guards OnShown and OnHidden so each runs only on a real change, even when OnStart,
		/// OnStop and OnHiddenChanged report the same state twice.
		/// </summary>
		private bool _isShown;

		/// <summary>
		/// Stays true until ExecutePendingViewModelRequests runs from OnActivityCreated. While it
		/// is true, ShowRequest only queues.
		/// </summary>
		private bool _shouldDelayIncomingViewModelRequests = true;
		protected bool ShouldDelayIncomingViewModelRequests
		{
			get => _shouldDelayIncomingViewModelRequests;
			set => _shouldDelayIncomingViewModelRequests = value;
		}
		/// <summary>
		/// Keyed by request, so a request shown twice before activity creation keeps only the last
		/// fragment.
		/// </summary>
		private IDictionary<MvxViewModelRequest, Fragment> _pendingRequests
			= new Dictionary<MvxViewModelRequest, Fragment>();

		/// <summary>
		/// The getter casts base.ViewModel to NMViewModel.
		/// </summary>
		public new NMViewModel ViewModel
		{
			get => (NMViewModel)base.ViewModel;
			set => base.ViewModel = value;
		}
		
		public override void OnCreate(Bundle savedInstanceState)
		{
			// Registering in OnCreate as well as OnStart lets requests reach the host before it
			// starts, and the presenter ignores duplicate registration.
			RegisterAsHost();

			// Only a fresh creation clears the cached view model for this fragment's view model
			// type, and it does so before base.OnCreate. A restored fragment keeps the cached
			// entry and reads back its saved visibility instead.
			if (savedInstanceState == null)
			{
				RemoveViewModelFromCacheIfNecessary();
			}
			else
			{
				_wasFragmentVisibleBeforeDestroy = savedInstanceState.GetBoolean(IsVisibleSavedStateKey);
			}

			base.OnCreate(savedInstanceState);
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);
			ExecutePendingViewModelRequests();
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutBoolean(IsVisibleSavedStateKey, IsVisible);
		}

		public override void OnStart()
		{
            RegisterAsHost();

			base.OnStart();
			
			// Example: a fragment saved while invisible does not report shown on its restored
			// start, even if it is not hidden, until OnHiddenChanged(false) arrives.
			if (_wasFragmentVisibleBeforeDestroy && !IsHidden)
			{
				NotifyOnShown();
			}
		}

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

            if (hidden)
                NotifyOnHidden();
            else
                NotifyOnShown();
        }

        public override void OnStop()
        {
            base.OnStop();

            // Once unregistered, a stopped host no longer receives requests. OnHidden then fires
            // only if OnShown had fired.
            UnregisterAsHost();
            NotifyOnHidden();
        }

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

        private void NotifyOnShown()
        {
            if (! _isShown)
            {
                _isShown = true;
                OnShown();
            }
        }

        private void NotifyOnHidden()
        {
            if (_isShown)
            {
                _isShown = false;
                OnHidden();
            }
        }

        public override void OnShown()
        {
            ViewModel.OnViewModelWillAppear();
        }

        public override void OnHidden()
        {
            ViewModel.OnViewModelWillDisappear();
        }

		private void RegisterAsHost()
		{
            var presenter = Mvx.Resolve<INMSupportFragmentHostsSupportingPresenter>();
            presenter.RegisterHost(this);
		}

        private void UnregisterAsHost()
		{
            var presenter = Mvx.Resolve<INMSupportFragmentHostsSupportingPresenter>();
            presenter.UnregisterHost(this);
		}

		/// <summary>
		/// The delay flag is cleared first, so any ShowRequest made during the replay goes straight
		/// through instead of changing the dictionary while it is being enumerated. Queued requests
		/// are then replayed and the queue is emptied.
		/// </summary>
		protected void ExecutePendingViewModelRequests()
		{
            _shouldDelayIncomingViewModelRequests = false;

			foreach (var request in _pendingRequests.Keys)
			{
				var fragment = _pendingRequests[request];
                ShowRequestImmediately(request, fragment);
			}

			_pendingRequests.Clear();
		}

        private void RemoveViewModelFromCacheIfNecessary()
        {
            var viewModelTypeFinder = Mvx.Resolve<IMvxViewModelTypeFinder>();
            // Maps this fragment's type to its view model type, then calls GetAndClear on the
            // multiple view model cache for that type under the singleInstanceCache key.
            var viewModelType = viewModelTypeFinder.FindTypeOrNull(GetType());
            var cache = Mvx.Resolve<IMvxMultipleViewModelCache>();
            cache.GetAndClear(viewModelType, "singleInstanceCache");
        }

        /// <summary>
        /// The base implementations accept no shows or closes, so the presenter passes over this
        /// host unless a subclass overrides them.
        /// </summary>
        public virtual bool CanShowRequest(MvxViewModelRequest request)
        {
            return false;
        }

        public virtual bool ShowCachedFragmentIfAvailable(MvxViewModelRequest request)
        {
        	return false;
        }
        
        public virtual void ShowRequest(MvxViewModelRequest request, Fragment fragment)
        {
			if (_shouldDelayIncomingViewModelRequests)
			{
				_pendingRequests[request] = fragment;
				return;
			}

			ShowRequestImmediately(request, fragment);
        }

		/// <summary>
		/// Empty here, so queued and direct requests have no visible effect unless a subclass
		/// overrides this.
		/// </summary>
		public virtual void ShowRequestImmediately(MvxViewModelRequest request, Fragment fragment)
		{
		}

        public virtual bool CanCloseViewModel(IMvxViewModel viewModel)
        {
            return false;
        }
        
        public virtual void CloseViewModel(IMvxViewModel viewModel)
        {
        }
    }

    /// <summary>
    /// Narrows ViewModel to TViewModel by casting the base value.
    /// </summary>
    public abstract class NMHostSupportFragment<TViewModel> : NMHostSupportFragment where TViewModel : NMViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
