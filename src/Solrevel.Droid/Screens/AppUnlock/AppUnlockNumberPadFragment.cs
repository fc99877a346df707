/*
 * Builds the PIN pad that both unlock pages share. OnCreateView inflates the subclass's layout
 * through an MvvmCross binding context on the hosting AppUnlockView's view model. It labels each
 * digit button from an integer resource, wires its click to Action, draws the entered-digits
 * indicator, and subscribes to the view model's PropertyChanged. Subclasses supply the layout, the
 * button ids, the indicator view and the count property to watch. OnDestroyView drops the
 * subscription and the bindings that OnCreateView set up.
 */
using System;
using System.ComponentModel;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using Solrevel.Core;

namespace Solrevel.Droid
{
	/// <summary>
	/// A PIN pad page of the unlock screen: each digit key hands its digit to <see cref="Action"/>; the layout binds
	/// the header and the delete key to the view model, the page shows how many digits are entered.
	/// </summary>
	public abstract class AppUnlockNumberPadFragment : Android.Support.V4.App.Fragment
	{
		private const int PinLength = 4;

		/// <summary>
		/// The digit on button i comes from the i-th resource here, so DigitButtonIds must match
		/// this order and hold at most ten ids.
		/// </summary>
		private static readonly int[] DigitTextIds =
		{
			Resource.Integer.app_unlock_enter_button0_text, Resource.Integer.app_unlock_enter_button1_text,
			Resource.Integer.app_unlock_enter_button2_text, Resource.Integer.app_unlock_enter_button3_text,
			Resource.Integer.app_unlock_enter_button4_text, Resource.Integer.app_unlock_enter_button5_text,
			Resource.Integer.app_unlock_enter_button6_text, Resource.Integer.app_unlock_enter_button7_text,
			Resource.Integer.app_unlock_enter_button8_text, Resource.Integer.app_unlock_enter_button9_text
		};

		private MvxAndroidBindingContext _bindingContext;
		private TextView _enteredDigitsView;

		public Action<string> Action { get; set; }

		protected abstract int LayoutId { get; }

		protected abstract int[] DigitButtonIds { get; }

		protected abstract int EnteredDigitsViewId { get; }

		protected abstract string EnteredDigitsCountPropertyName { get; }

		protected abstract int EnteredDigitsCount { get; }

		/// <summary>
		/// Casts the hosting activity, so the fragment works only inside AppUnlockView; any other
		/// host makes the cast throw.
		/// </summary>
		protected AppUnlockViewModel ViewModel => ((AppUnlockView)Activity).ViewModel;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			_bindingContext = new MvxAndroidBindingContext(Activity, ViewModel);
			var view = _bindingContext.BindingInflate(LayoutId, container, false);

			for (int index = 0; index < DigitButtonIds.Length; index++)
			{
				var digit = Resources.GetInteger(DigitTextIds[index]).ToString();
				var button = view.FindViewById<Button>(DigitButtonIds[index]);
				button.Text = digit;
				// Each button captures its own digit, declared inside the loop. Action is read at
				// click time, so it may be set after the view exists; while it is null, presses
				// are dropped.
				button.Click += (sender, e) => Action?.Invoke(digit);
			}

			_enteredDigitsView = view.FindViewById<TextView>(EnteredDigitsViewId);
			ShowEnteredDigits();
			ViewModel.PropertyChanged += OnViewModelPropertyChanged;

			return view;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();

			ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
			_bindingContext.ClearAllBindings();
		}

		private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == EnteredDigitsCountPropertyName)
			{
				ShowEnteredDigits();
			}
		}

		private void ShowEnteredDigits()
		{
			int count = Math.Min(EnteredDigitsCount, PinLength);
			// Example: a count of 2 gives ●●○○; counts above 4 are capped, so the text stays four
			// symbols long.
			_enteredDigitsView.Text = new string('●', count) + new string('○', PinLength - count);
		}
	}
}
