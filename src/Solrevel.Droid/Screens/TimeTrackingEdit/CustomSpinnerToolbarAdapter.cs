/*
 * Feeds a spinner from a list of strings. GetView inflates the closed-spinner layout with the
 * drop-down arrow, and GetDropDownView inflates the open-list layout without it. Both fill the
 * TextView with id text. addItems appends and notifies the spinner; nothing removes items.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;

namespace Solrevel.Droid
{
	/// <summary>
	/// The items of a spinner as texts: the chosen one with the drop-down arrow, the choices without.
	/// </summary>
	public class CustomSpinnerToolbarAdapter : BaseAdapter
	{
		private readonly LayoutInflater _inflater;
		private readonly List<string> _items = new List<string>();

		public CustomSpinnerToolbarAdapter(LayoutInflater inflater)
		{
			_inflater = inflater;
		}

		public void addItems(IList<string> items)
		{
			_items.AddRange(items);
			NotifyDataSetChanged();
		}

		public override int Count
		{
			get
			{
				return _items.Count;
			}
		}

		public override Java.Lang.Object GetItem(int position)
		{
			// BaseAdapter needs a Java object here, so each call wraps the text in a new Java
			// string.
			return new Java.Lang.String(_items[position]);
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			return CreateItemView(Resource.Layout.spinneritemlayoutwithdropdowndrawable, position, convertView, parent);
		}

		public override View GetDropDownView(int position, View convertView, ViewGroup parent)
		{
			return CreateItemView(Resource.Layout.spinneritemlayoutwithoutdropdowndrawable, position, convertView, parent);
		}

		private View CreateItemView(int layoutId, int position, View convertView, ViewGroup parent)
		{
			// A recycled view is reused without reinflating and only its text is replaced, so both
			// layouts need a TextView with id text.
			var view = convertView ?? _inflater.Inflate(layoutId, parent, false);
			view.FindViewById<TextView>(Resource.Id.text).Text = _items[position];
			return view;
		}
	}
}
