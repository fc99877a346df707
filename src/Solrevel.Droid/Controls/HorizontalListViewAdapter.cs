/*
 * Adapter that draws a row of date cells from a list of core date items, reusing recycled row
 * views where the list offers them. Each cell has a day text and a day-of-week text. The day text
 * gets a rounded highlight in the item's today color only when the item is today and that color is
 * set; otherwise it sits on white. The day-of-week text takes the today color whenever the item
 * has one, whether or not it is today.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Core = Solrevel.Core;
using Java.Lang;
using MvvmCross.Platform;

namespace Solrevel.Droid
{
	public class HorizontalListViewAdapter : BaseAdapter
	{
		private readonly Context _ctx;
		private readonly IList<Core.HorizontalDateListViewItem> _items;
		private readonly LayoutInflater _inflater;

		public HorizontalListViewAdapter(Context ctx, IList<Core.HorizontalDateListViewItem> items)
		{
			_items = items;
			_ctx = ctx;
			// The inflater is fetched once here and reused for every row that GetView has to
			// create.
			_inflater = (LayoutInflater)(_ctx.GetSystemService(Context.LayoutInflaterService));
		}

		public override int Count
		{
			get { return _items.Count; }
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public override long GetItemId(int position)
		{
			// The position doubles as the id, so ids are only stable while the list order stays
			// the same.
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			Core.HorizontalDateListViewItem item = _items[position];
			View itemRowView = null;
			// A recycled view already holds both text views, so only a new row needs inflating.
			// Every field is set again below, which clears state left by the row's earlier item.
			if (convertView == null)
			{
				itemRowView = _inflater.Inflate(Resource.Layout.HorizontalListViewItemLayout, null);
			}
			else
			{
				itemRowView = convertView;
			}

			TextView dayText = itemRowView.FindViewById<TextView>(Resource.Id.horizontal_dateTime_day);
			dayText.Text = item.Date.ToString();

			dayText.SetTextColor(item.DateColor.ToColor());
			GradientDrawable back;
			// Both conditions are needed. For example, an item with IsToday true but no today
			// color falls to the else branch and gets a plain white background.
			if (item.TodayBackgroundColor != null && item.IsToday)
			{
				back = (GradientDrawable)_ctx.Resources.GetDrawable(Resource.Drawable.selected_item);
				// The drawable is cast to GradientDrawable so its fill can be replaced with the
				// item's ARGB value while keeping the shape from the resource.
				back.SetColor(item.TodayBackgroundColor.ARGB);
				dayText.SetBackgroundDrawable(back);
			}
			else
			{
				dayText.SetBackgroundColor(_ctx.Resources.GetColor(Resource.Color.Solrevel_White));
			}

			TextView dateText = itemRowView.FindViewById<TextView>(Resource.Id.horizontal_dateTime_dayOfWeek);
			dateText.Text = item.DayOfWeek;
			dateText.SetTextColor(item.DateColor.ToColor());
			// This overrides the color set just above. An item that has a today color shows its
			// day-of-week in that color even when IsToday is false.
			if (item.TodayBackgroundColor != null)
			{
				dateText.SetTextColor(item.TodayBackgroundColor.ToColor());
			}
			return itemRowView;
		}
	}
}
