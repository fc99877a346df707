/*
 * Extends the MvvmCross Android presenter so that registered fragment hosts get the first chance
 * at show and close requests. Hosts are kept in registration order without duplicates, and
 * requests are offered starting from the most recently registered. The first host that accepts a
 * request handles it and the search stops. A request no host accepts goes to the base presenter.
 * The constructor registers NMSupportFragmentViewLoader as the INMSupportFragmentViewLoader that
 * builds fragments when a host has none cached.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V4.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using Fragment = Android.Support.V4.App.Fragment;

namespace QuasaDex.MvvmCross.Droid
{
	public interface INMSupportFragmentHostsSupportingPresenter : IMvxAndroidViewPresenter
	{
		void RegisterHost(INMSupportFragmentHost host);

		void UnregisterHost(INMSupportFragmentHost host);
	}

	public class NMSupportFragmentHostsSupportingPresenter
		: MvxAndroidViewPresenter, INMSupportFragmentHostsSupportingPresenter
	{
		/// <summary>
		/// Uses LINQ Reverse over the list. Example: if A and then B registered, B is asked first.
		/// </summary>
		private IEnumerable<INMSupportFragmentHost> HostsFromMostRecentToLast => _hosts.Reverse();
		
        private readonly IList<INMSupportFragmentHost> _hosts = new List<INMSupportFragmentHost>();

        public NMSupportFragmentHostsSupportingPresenter()
        {
			Mvx.RegisterType<INMSupportFragmentViewLoader, NMSupportFragmentViewLoader>();
        }

        public void RegisterHost(INMSupportFragmentHost host)
		{
			// Duplicates are ignored, so registering from both OnCreate and OnStart keeps a single
			// entry.
			if (! _hosts.Contains(host))
			{
				_hosts.Add(host);
			}
		}

		public void UnregisterHost(INMSupportFragmentHost host)
		{
			if (_hosts.Contains(host))
			{
				_hosts.Remove(host);
			}
		}

		public override void Show(MvxViewModelRequest request)
		{
			var isRequestDealtWith = false;

			foreach (var host in HostsFromMostRecentToLast)
			{
				if (host.CanShowRequest(request))
				{
					// A new fragment is created only when the host reports it could not show a
					// cached one.
					if (! host.ShowCachedFragmentIfAvailable(request))
					{
						var fragment = CreateFragmentForRequest(request);
						host.ShowRequest(request, fragment);
					}

					isRequestDealtWith = true;
					break;
				}
			}

			if (! isRequestDealtWith)
			{
				base.Show(request);
			}
		}

		private Fragment CreateFragmentForRequest(MvxViewModelRequest request)
		{
			var fragmentViewLoader = Mvx.Resolve<INMSupportFragmentViewLoader>();
			return fragmentViewLoader.LoadFragment(request);
		}

        public override void ChangePresentation(MvxPresentationHint hint)
        {
            var isHintDealtWith = false;

			// Only close hints are offered to hosts, and every other hint type goes straight to
			// the base presenter.
			if (hint is MvxClosePresentationHint closeHint)
			{
				var viewModelToClose = closeHint.ViewModelToClose;

                foreach (var host in HostsFromMostRecentToLast)
                {
                    if (host.CanCloseViewModel(viewModelToClose))
                    {
                        host.CloseViewModel(viewModelToClose);
                        isHintDealtWith = true;
                        break;
                    }
                }
			}

			if (! isHintDealtWith)
			{
        		base.ChangePresentation(hint);
			}
        }
    }
}
