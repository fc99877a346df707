/*
 * Fills in the shared PIN pad for confirming a new PIN: its own layout and button ids, the
 * pinLengthVisualizer indicator, and PinConfirmStringLength as the watched count.
 */
using Solrevel.Core;

namespace Solrevel.Droid
{
	/// <summary>
	/// The second PIN pad: confirm the new PIN.
	/// </summary>
	public class AppUnlockPinConfirmFragment : AppUnlockNumberPadFragment
	{
		protected override int LayoutId => Resource.Layout.AppUnlockPinConfirmView;

		protected override int[] DigitButtonIds => new[]
		{
			Resource.Id.app_unlock_confirm_button0, Resource.Id.app_unlock_confirm_button1, Resource.Id.app_unlock_confirm_button2,
			Resource.Id.app_unlock_confirm_button3, Resource.Id.app_unlock_confirm_button4, Resource.Id.app_unlock_confirm_button5,
			Resource.Id.app_unlock_confirm_button6, Resource.Id.app_unlock_confirm_button7, Resource.Id.app_unlock_confirm_button8,
			Resource.Id.app_unlock_confirm_button9
		};

		protected override int EnteredDigitsViewId => Resource.Id.pinLengthVisualizer;

		/// <summary>
		/// This name must match the property EnteredDigitsCount reads, or the indicator stops
		/// updating.
		/// </summary>
		protected override string EnteredDigitsCountPropertyName => nameof(AppUnlockViewModel.PinConfirmStringLength);

		protected override int EnteredDigitsCount => ViewModel.PinConfirmStringLength;
	}
}
