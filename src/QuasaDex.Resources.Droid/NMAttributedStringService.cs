/*
 * Builds styled text by splitting a string into formatted components, appending each in order to
 * one SpannableStringBuilder, and covering exactly that piece with the style the configuration
 * service picks for it.
 */
using Android.Graphics;
using Android.Text.Style;
using Android.Text;
using QuasaDex.Resources.Core;

namespace QuasaDex.Resources.Droid
{
	public interface INMAttributedStringService
	{
		SpannableStringBuilder GetSpannableString(string text);
	}

	public class NMAttributedStringService : INMAttributedStringService
	{
		private readonly INMFormattedStringComponentsService _formattedStringComponentsService;
		private readonly INMAttributedStringConfigurationService _attributedStringConfigurationService;

		public NMAttributedStringService(INMFormattedStringComponentsService formattedStringComponentsService,
			INMAttributedStringConfigurationService attributedStringConfigurationService)
		{
			_formattedStringComponentsService = formattedStringComponentsService;
			_attributedStringConfigurationService = attributedStringConfigurationService;
		}

		public SpannableStringBuilder GetSpannableString(string text)
		{
			SpannableStringBuilder spannable = new SpannableStringBuilder();
			// With no components the builder comes back empty.
			var formattedComponents = _formattedStringComponentsService.GetFormattedComponents(text);

			foreach (var formattedComponent in formattedComponents)
			{
				// Recording the length before appending gives this piece's start; for example,
				// after "Hi " (3 chars), appending "there" spans 3 to 8.
				int spannableStringStartIndex = spannable.Length();

				spannable.Append(formattedComponent.Text);

				CharacterStyle formattedStringForComponent = _attributedStringConfigurationService.GetFormattedStringForComponent(formattedComponent);
				// ExclusiveExclusive keeps text later inserted at either edge from taking this
				// piece's style.
				spannable.SetSpan(formattedStringForComponent, spannableStringStartIndex, spannable.Length(),
					SpanTypes.ExclusiveExclusive);
			}

			return spannable;
		}
	}
}
