/*
 * Wraps an Android time picker dialog in a support-library dialog fragment. The picker starts at
 * the given hour and minute in 24-hour mode and reports the chosen time to the supplied listener.
 * It also carries a flag, IsVonPicker, which the fragment stores but does not use itself.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;

using Android.Support.V4.App;
using Android.Widget;

namespace Solrevel.Droid
{
	public class DatePickerDialogFragment : Android.Support.V4.App.DialogFragment
	{
		private readonly Context _context;
		private readonly TimePickerDialog.IOnTimeSetListener _listener;
		private int _hour;
		private int _minute;
		private readonly bool _isVonPicker;

		public DatePickerDialogFragment(Context context, TimePickerDialog.IOnTimeSetListener listener, int hour, int minute, bool isVonPicker)
		{
			_context = context;
			// These values are read only when the dialog is built, so they set the time the picker
			// first shows.
			_hour = hour;
			_minute = minute;
			_listener = listener;
			_isVonPicker = isVonPicker;
		}

		public override Dialog OnCreateDialog(Bundle savedState)
		{
			// The final argument true puts the picker in 24-hour mode. The listener's time-set
			// callback receives the result.
			return new TimePickerDialog(_context, Android.App.AlertDialog.ThemeDeviceDefaultLight, _listener, _hour, _minute, true);
		}

		/// <summary>
		/// Returns the flag passed to the constructor, so whoever holds the fragment can tell which
		/// picker it opened.
		/// </summary>
		public bool IsVonPicker
		{
			get { return _isVonPicker; }
		}
	}
}
