/*
 * Edits the work time part of a time tracking entry: start and end times, break duration with 30,
 * 45 and 60 minute shortcuts, a comment, stamped intervals, and the derived total. OnCreateView
 * finds views and fills static labels from resources. OnActivityCreated takes the view model from
 * the hosting TimeTrackingEditView and attaches handlers. Nothing is data-bound, so each handler
 * writes to the view model and then calls the matching Update method. Changes to start or end also
 * refresh the total, which the view model supplies as a ready string.
 */
using System;
using System.Text;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using Solrevel.Core;
using MvvmCross.Droid.Support.V7.AppCompat;
using Android.Support.V7.Widget;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using QuasaDex.Resources.Droid;
using Android.Runtime;

namespace Solrevel.Droid
{
	public class WorkTimeFragment : Android.Support.V4.App.Fragment
	{
		private const int VON_DATE_DIALOG_ID = 0;
		private const int BIS_DATE_DIALOG_ID = 1;

		private TimeTrackingEditViewModel _viewModel;
		private TextView _totalWorkTimeTextView;
		private TextView _startedTimeTextView;
		private TextView _endedTimeTextView;
		private TextView _breakDurationTextView;
		private TextView _workingTimeComment;
		private TextView _gestempeltLabel;
		private TextView _gestempeltTextView;
		private Button _set30MinButton;
		private Button _set45MinButton;
		private Button _set60MinButton;
		private Button _saveButton;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.time_tracking_edit_view_worktime, container, false);

			// Labels and break buttons take their text from the shared resource lookup rather than
			// from the layout.
			view.FindViewById<TextView>(Resource.Id.work_time_from_label).Text = QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_from_label_text");
			view.FindViewById<TextView>(Resource.Id.work_time_till_label).Text = QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_till_label_text");
			view.FindViewById<TextView>(Resource.Id.break_time_label).Text = QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_break_label_text");
			// The stamped label is kept in a field because its visibility later follows
			// HasStampedTime.
			_gestempeltLabel = view.FindViewById<TextView>(Resource.Id.work_time_gestempelt_label);
			_gestempeltLabel.Text = QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_stamped_label_text");
			_workingTimeComment = view.FindViewById<TextView>(Resource.Id.worktime_comment);
			_startedTimeTextView = view.FindViewById<TextView>(Resource.Id.work_time_from);
			_endedTimeTextView = view.FindViewById<TextView>(Resource.Id.work_time_till);
			_breakDurationTextView = view.FindViewById<TextView>(Resource.Id.break_time);
			_gestempeltTextView = view.FindViewById<TextView>(Resource.Id.work_time_gestempelt);
			_totalWorkTimeTextView = view.FindViewById<TextView>(Resource.Id.work_time_total);

			_set30MinButton = view.FindViewById<Button>(Resource.Id.break_duration_30m);
			_set45MinButton = view.FindViewById<Button>(Resource.Id.break_duration_45m);
			_set60MinButton = view.FindViewById<Button>(Resource.Id.break_duration_60m);
			_set30MinButton.Text = QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_30_minutes");
			_set45MinButton.Text = QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_45_minutes");
			_set60MinButton.Text = QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_60_minutes");

			_saveButton = view.FindViewById<Button>(Resource.Id.save_button);

			return view;
		}

		/// <summary>
		/// Adapts Android's time-set callback to a C# action so the pickers below can be wired with
		/// lambdas; a null action makes the callback a no-op.
		/// </summary>
		private class Listener : Java.Lang.Object, TimePickerDialog.IOnTimeSetListener
		{
			private Action<TimePicker, int, int> _action;

			public Listener(Action<TimePicker, int, int> action)
			{
				_action = action;
			}

			public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
			{
				if (_action != null)
				{
					_action(view, hourOfDay, minute);
				}
			}
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			var tableDetailedView = Activity as TimeTrackingEditView;
			// The host must be a TimeTrackingEditView; otherwise the cast yields null and reading
			// ViewModel throws. Both tabs read the same view model this way.
			_viewModel = tableDetailedView.ViewModel;

			// A stored comment fills the field; otherwise a hint is shown. TextChanged is
			// subscribed afterwards, so the initial fill is not written back.
			if (!string.IsNullOrEmpty(_viewModel.WorkingTimeComment))
			{
				_workingTimeComment.Text = _viewModel.WorkingTimeComment;
			}
			else
			{
				_workingTimeComment.Hint = QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_comment_hint_text");
			}
			_workingTimeComment.TextChanged += (sender, e) =>
			{
				_viewModel.WorkingTimeComment = _workingTimeComment.Text;
			};


			_startedTimeTextView.Click += delegate
			{
				// The picker opens on the current start hour and minute. The result replaces
				// StartedTimeStamp with seconds zeroed, so picking 7 and 30 stores 07:30:00.
				var fragment = new DatePickerDialogFragment(Activity, new Listener((TimePicker picker, int hourOfDay, int minute) =>
				{
					_viewModel.StartedTimeStamp = new TimeSpan(hourOfDay, minute, 0);
					UpdateStartedTimeTextView();
					// The total depends on start and end, so it is reformatted together with the
					// start time.
					UpdateWorkDurationTextView();
				}), _viewModel.StartedTimeStamp.Hours, _viewModel.StartedTimeStamp.Minutes, true);

				fragment.Show(FragmentManager, null);
			};

			// Fills the text once up front; after that it changes only through the picker
			// callback.
			UpdateStartedTimeTextView();

			_endedTimeTextView.Click += delegate
			{
				var fragment = new DatePickerDialogFragment(Activity, new Listener((TimePicker picker, int hourOfDay, int minute) =>
				{
					_viewModel.EndedTimeStamp = new TimeSpan(hourOfDay, minute, 0);
					UpdateEndedTimeTextView();
					UpdateWorkDurationTextView();
				}), _viewModel.EndedTimeStamp.Hours, _viewModel.EndedTimeStamp.Minutes, false);

				fragment.Show(FragmentManager, null);
			};

			UpdateEndedTimeTextView();

			_breakDurationTextView.Click += delegate
			{
				// The picker gets the current break hours and minutes plus a warning string from
				// Android resources. The picked span is stored as BreakDuration and the break text
				// is reformatted.
				var fragment = new TimeSpanPickerDialogFragment(_viewModel.BreakDuration.Hours, _viewModel.BreakDuration.Minutes, Resources.GetString(Resource.String.time_tracking_edit_view_max_break_warning));
				fragment.TimeSpanPickedAction += (object sender, TimeSpanPickerEventArgs e) =>
				{
					_viewModel.BreakDuration = e.TimeSpan;
					UpdateBreakDurationTextView();
				};
				fragment.Show(FragmentManager, null);
			};

			UpdateBreakDurationTextView();

			// Runs once here, so the stamped intervals and their visibility reflect the view model
			// as it was when the activity was created.
			SetWorkIntervalsToTextView(_gestempeltTextView, _gestempeltLabel);
			UpdateWorkDurationTextView();

			_set30MinButton.Click += (object a, System.EventArgs b) =>
			{
				// The break text is refreshed only when the command ran, and it is reformatted
				// from BreakDuration as the view model then holds it.
				if (_viewModel.Set30MinCommand.CanExecute())
				{
					_viewModel.Set30MinCommand.Execute();
					UpdateBreakDurationTextView();
				}
			};
			_set45MinButton.Click += (object a, System.EventArgs b) =>
			{
				if (_viewModel.Set45MinCommand.CanExecute())
				{
					_viewModel.Set45MinCommand.Execute();
					UpdateBreakDurationTextView();
				}
			};
			_set60MinButton.Click += (object a, System.EventArgs b) =>
			{
				if (_viewModel.Set60MinCommand.CanExecute())
				{
					_viewModel.Set60MinCommand.Execute();
					UpdateBreakDurationTextView();
				}
			};

			_saveButton.Click += (object a, System.EventArgs b) =>
			{
				if (_viewModel.SaveCommand.CanExecute())
				{
					_viewModel.SaveCommand.Execute();
				}
			};
		}

		private void UpdateStartedTimeTextView()
		{
			// Hours are not padded but minutes are, so 7 hours 5 minutes reads "7:05" followed by
			// the stamped suffix resource string.
			_startedTimeTextView.Text = string.Format("{0}:{1} {2}", _viewModel.StartedTimeStamp.Hours, _viewModel.StartedTimeStamp.Minutes.ToString().PadLeft(2, Convert.ToChar("0")), QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_stamped_suffix_text"));
		}

		private void UpdateEndedTimeTextView()
		{
			_endedTimeTextView.Text = string.Format("{0}:{1} {2}", _viewModel.EndedTimeStamp.Hours, _viewModel.EndedTimeStamp.Minutes.ToString().PadLeft(2, Convert.ToChar("0")), QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_stamped_suffix_text"));
		}

		private void UpdateBreakDurationTextView()
		{
			// Same layout as the absence time text: hours, hours abbreviation, two-digit minutes,
			// minutes abbreviation. For example, 0 hours 45 minutes shows 0, the hours
			// abbreviation, 45, and the minutes abbreviation.
			_breakDurationTextView.Text = string.Format("{0} {2} {1} {3}", _viewModel.BreakDuration.Hours, _viewModel.BreakDuration.Minutes.ToString().PadLeft(2, Convert.ToChar("0")), QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_hours_abbreviation"), QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_minutes_abbreviation"));
		}

		private void UpdateWorkDurationTextView()
		{
			_totalWorkTimeTextView.Text = _viewModel.TotalWorkTimeDurationString;
		}

		private void ManageWorkIntervalTextViewVisiblity(TextView tv, TextView label)
		{
			// Any value other than true hides both views. Invisible rather than Gone keeps their
			// space in the layout, so the views around them do not shift.
			if (_viewModel.HasStampedTime == true)
			{
				label.Visibility = ViewStates.Visible;
				tv.Visibility = ViewStates.Visible;
			}
			else
			{
				label.Visibility = ViewStates.Invisible;
				tv.Visibility = ViewStates.Invisible;
			}
		}

		private void SetWorkIntervalsToTextView(TextView tv, TextView label)
		{
			ManageWorkIntervalTextViewVisiblity(tv, label);
			tv.Text = _viewModel.WorkIntervalsDescription;
		}
	}
}
