/*
 * Shows a dialog with an hours picker from 0 to 24 and a minutes picker from 0 to 59, preset from
 * the constructor, plus a warning text added below them. Moving the hours runs UpdateMaxWarning,
 * which at 24 forces the minutes to 0, disables them and shows the warning. The positive button
 * raises TimeSpanPickedAction with the picked values; the negative button only closes the dialog.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Solrevel.Droid
{
	/// <summary>
	/// Picks a duration in hours and minutes, up to a whole day; at the maximum the minutes stay at 0 and the
	/// warning shows.
	/// </summary>
	public class TimeSpanPickerDialogFragment : Android.Support.V4.App.DialogFragment
	{
		private const int MaxHours = 24;
		private const int MaxMinutes = 59;

		private readonly int _hours;
		private readonly int _minutes;
		private readonly string _maxWarningText;
		private NumberPicker _hoursPicker;
		private NumberPicker _minutesPicker;
		private TextView _maxWarningTextView;

		public event EventHandler<TimeSpanPickerEventArgs> TimeSpanPickedAction;

		public TimeSpanPickerDialogFragment(int hours, int minutes, string maxWarningText)
		{
			_hours = hours;
			_minutes = minutes;
			_maxWarningText = maxWarningText;
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			var view = Activity.LayoutInflater.Inflate(Resource.Layout.TimeSpanPickerDialogFragment, null);

			_hoursPicker = view.FindViewById<NumberPicker>(Resource.Id.hours_picker);
			_hoursPicker.MinValue = 0;
			_hoursPicker.MaxValue = MaxHours;
			_hoursPicker.Value = _hours;
			_hoursPicker.ValueChanged += (sender, e) => UpdateMaxWarning();

			_minutesPicker = view.FindViewById<NumberPicker>(Resource.Id.minutes_picker);
			_minutesPicker.MinValue = 0;
			_minutesPicker.MaxValue = MaxMinutes;
			_minutesPicker.Value = _minutes;

			_maxWarningTextView = new TextView(Activity);
			_maxWarningTextView.Text = _maxWarningText;
			view.FindViewById<LinearLayout>(Resource.Id.pickerContainer).AddView(_maxWarningTextView);
			// Runs once before showing, so a preset of 24 hours already zeroes and disables the
			// minutes. It must follow the creation of the minutes picker and the warning view,
			// both of which it touches.
			UpdateMaxWarning();

			return new Android.App.AlertDialog.Builder(Activity)
				.SetView(view)
				.SetPositiveButton(Resources.GetString(Resource.String.breakduration_picker_dialog_positiv_button_text), (sender, e) =>
				{
					if (TimeSpanPickedAction != null)
					{
						// Example: hours 7 and minutes 30 give 07:30:00; hours 24 give 1.00:00:00,
						// one day, since the minutes were forced to 0.
						TimeSpanPickedAction(this, new TimeSpanPickerEventArgs(new TimeSpan(_hoursPicker.Value, _minutesPicker.Value, 0)));
					}
				})
				.SetNegativeButton(Resources.GetString(Resource.String.breakduration_picker_dialog_negative_button_text), null)
				.Create();
		}

		private void UpdateMaxWarning()
		{
			bool isMaximum = _hoursPicker.Value == _hoursPicker.MaxValue;
			if (isMaximum)
			{
				_minutesPicker.Value = 0;
			}
			_minutesPicker.Enabled = !isMaximum;
			_maxWarningTextView.Visibility = isMaximum ? ViewStates.Visible : ViewStates.Gone;
		}
	}
}
