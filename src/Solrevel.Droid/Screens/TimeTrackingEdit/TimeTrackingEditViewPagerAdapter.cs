/*
 * Pages the time tracking edit screen into a work time tab and, unless disabled, an absence time
 * tab, with titles looked up from resource keys by position.
 */
using System;
using Android.Runtime;
using Android.Support.V4.App;

using Java.Lang;
using QuasaDex.Resources.Droid;

namespace Solrevel.Droid
{
	public class TimeTrackingEditViewPagerAdapter : FragmentPagerAdapter
	{
		private const int AbsenceTimeDisabledTabCount = 1;
		private const int AbsenceTimeEnabledTabCount = 2;

		private readonly string[] TitleKeys = new string[]{
			"time_tracking_edit_view_worktime_label_text",
			"time_tracking_edit_view_absencetime_label_text"
		};

		/// <summary>
		/// Starts enabled. The setter calls NotifyDataSetChanged so the pager re-reads Count and
		/// adds or drops the second tab.
		/// </summary>
		private bool _enableAbsenceTime = true;

		public TimeTrackingEditViewPagerAdapter(FragmentManager fm) : base(fm)
		{
		}

		public bool EnableAbsenceTime
		{
			get
			{
				return _enableAbsenceTime;
			}
			set
			{
				_enableAbsenceTime = value;
				NotifyDataSetChanged();
			}
		}

		public override int Count
		{
			get
			{
				if (_enableAbsenceTime)
				{
					return AbsenceTimeEnabledTabCount;
				}
				else
				{
					return AbsenceTimeDisabledTabCount;
				}
			}
		}

		public override Fragment GetItem(int position)
		{
			switch (position)
			{
				case 0:
					return new WorkTimeFragment();
				case 1:
					return new AbscenceTimeFragment();
				default:
					return null;
			}
		}

		/// <summary>
		/// TitleKeys is indexed by position, so its order must match GetItem: 0 is work time and 1
		/// is absence time.
		/// </summary>
		public override ICharSequence GetPageTitleFormatted(int position)
		{
			return new Java.Lang.String(QuasaDex.Resources.Core.NMResources.GetString(TitleKeys[position]));
		}
	}
}
