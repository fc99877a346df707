/*
 * Maps a formatted component to a character style that is bold or normal according to its IsBold
 * flag.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using QuasaDex.Resources.Core;
using Java.Lang;
using MvvmCross.Platform;

namespace QuasaDex.Resources.Droid
{
	public interface INMAttributedStringConfigurationService
	{
		CharacterStyle GetFormattedStringForComponent(NMFormattedStringComponent component);
	}

	public class NMAttributedStringConfigurationService : INMAttributedStringConfigurationService
	{
		public CharacterStyle GetFormattedStringForComponent(NMFormattedStringComponent component)
		{
			// A fresh span per call is needed, because reattaching one span object moves its
			// range.
			return new StyleSpan(component.IsBold ? TypefaceStyle.Bold : TypefaceStyle.Normal);
		}
	}
}
