/*
 * Edits the absence part of a time tracking entry: absence type, absence duration, a comment, and
 * save. Views are found in OnCreateView and wired in OnActivityCreated, once the hosting
 * TimeTrackingEditView's view model exists. Every edit is written straight to that view model,
 * which WorkTimeFragment also reads, and texts are refreshed by hand because nothing is
 * data-bound.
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

namespace Solrevel.Droid
{
	public class AbscenceTimeFragment : Android.Support.V4.App.Fragment
	{
		private LayoutInflater _inflater;
		private TimeTrackingEditViewModel _viewModel;
		private TextView _abscenceTimeTextView;
		private TextView _absenceTimeComment;
		private Spinner _spinner;
		private Button _saveButton;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Kept for the spinner adapter that is built later in OnActivityCreated.
			_inflater = inflater;

			var view = inflater.Inflate(Resource.Layout.time_tracking_edit_view_abscencetime, container, false);
			_spinner = view.FindViewById<Spinner>(Resource.Id.absence_type_spinner);
			_abscenceTimeTextView = view.FindViewById<TextView>(Resource.Id.abscence_time);
			_absenceTimeComment = view.FindViewById<TextView>(Resource.Id.abscencetime_comment);
			_saveButton = view.FindViewById<Button>(Resource.Id.save_button);
			return view;
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			// The host must be a TimeTrackingEditView; with any other activity the cast yields
			// null and reading ViewModel throws.
			var tableDetailedView = Activity as TimeTrackingEditView;
			_viewModel = tableDetailedView.ViewModel;

			var adapter = new CustomSpinnerToolbarAdapter(_inflater);
			adapter.addItems(_viewModel.AbsenceTypesDescriptions);

			_spinner.Adapter = adapter;
			// The spinner opens on the view model's current description, and the handler below
			// maps a chosen position back to a description.
			_spinner.SetSelection(_viewModel.GetPositionForAbsenceTypeDescription(_viewModel.CurrentAbsenceTypeDescription));
			_spinner.ItemSelected += (object sender, AdapterView.ItemSelectedEventArgs e) =>
			{
				_viewModel.CurrentAbsenceTypeDescription = _viewModel.GetAbsenceTypeDescriptionForPosition(e.Position);
			};

			_abscenceTimeTextView.Click += delegate
			{
				var fragment = new TimeSpanPickerDialogFragment(_viewModel.AbsenceTime.Hours, _viewModel.AbsenceTime.Minutes, Resources.GetString(Resource.String.time_tracking_edit_view_max_absence_warning));
				fragment.TimeSpanPickedAction += (object sender, TimeSpanPickerEventArgs e) =>
				{
					// AbsenceTime is written before the refresh because the text view is formatted
					// from AbsenceTime, not from the picker result.
					_viewModel.AbsenceTime = e.TimeSpan;
					UpdateAbscenceTimeTextView();
				};
				fragment.Show(FragmentManager, null);
			};

			UpdateAbscenceTimeTextView();

			// An existing comment fills the field; otherwise only a hint is shown. Text is set
			// before TextChanged is subscribed, so this initial fill is not written back.
			if (!string.IsNullOrEmpty(_viewModel.AbsenceComment))
			{
				_absenceTimeComment.Text = _viewModel.AbsenceComment;
			}
			else
			{
				_absenceTimeComment.Hint = QuasaDex.Resources.Core.NMResources.GetString("missing_time_view_comment_hint_text");
			}
			_absenceTimeComment.TextChanged += (sender, e) =>
			{
				_viewModel.AbsenceComment = _absenceTimeComment.Text;
			};

			_saveButton.Click += (object a, System.EventArgs b) =>
			{
				if (_viewModel.SaveCommand.CanExecute())
				{
					_viewModel.SaveCommand.Execute();
				}
			};
		}

		private void UpdateAbscenceTimeTextView()
		{
			// The order is hours, hours abbreviation, padded minutes, minutes abbreviation. For
			// example, 1 hour 5 minutes gives 1, then the hours abbreviation, then "05", then the
			// minutes abbreviation.
			_abscenceTimeTextView.Text = string.Format("{0} {2} {1} {3}", _viewModel.AbsenceTime.Hours, _viewModel.AbsenceTime.Minutes.ToString().PadLeft(2, Convert.ToChar("0")), QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_hours_abbreviation"), QuasaDex.Resources.Core.NMResources.GetString("time_tracking_edit_view_minutes_abbreviation"));
		}

		/// <summary>
		/// Adapts Android's time-set callback to a C# action; a null action makes the callback a
		/// no-op.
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
	}
}
