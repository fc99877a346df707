/*
 * Supplies a two-page pager for the app unlock screen: page 0 is a PIN fragment and page 1 a PIN
 * confirmation fragment, and each gets the callback passed to the constructor for its tab.
 */
using System;
using Android.Support.V4.App;

using Java.Lang;

namespace Solrevel.Droid
{
	public class AppUnlockPagerAdapter : FragmentPagerAdapter
	{
		private const int TabCount = 2;
		private readonly Action<string> _tabOneAction;
		private readonly Action<string> _tabTwoAction;

		public AppUnlockPagerAdapter(FragmentManager fm, Action<string> tabOneAction, Action<string> tabTwoAction) : base(fm)
		{
			_tabOneAction = tabOneAction;
			_tabTwoAction = tabTwoAction;
		}

		public override int Count
		{
			get
			{
				return TabCount;
			}
		}

		/// <summary>
		/// Positions other than 0 and 1 return null.
		/// </summary>
		public override Fragment GetItem(int position)
		{
			switch(position)
			{
			case 0:
				return new AppUnlockPinFragment() { Action = _tabOneAction };
			case 1:
				return new AppUnlockPinConfirmFragment() { Action = _tabTwoAction };
			default:
				return null;
			}
		}
	}
}
