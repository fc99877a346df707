/*
 * Turns text with bold tags into an ordered list of text pieces, each marked bold or plain.
 */
using System.Collections.Generic;

namespace QuasaDex.Resources.Core
{
	public class NMFormattedStringComponent
	{
		public string Text { get; set; }

		public bool IsBold { get; set; }
	}

	public interface INMFormattedStringComponentsService
	{
		IEnumerable<NMFormattedStringComponent> GetFormattedComponents(string text);
	}

	/// <summary>
	/// Splits a text with &lt;b&gt;...&lt;/b&gt; markup into plain and bold components.
	/// </summary>
	public class NMFormattedStringComponentsService : INMFormattedStringComponentsService
	{
		const string BoldStart = "<b>";
		const string BoldEnd = "</b>";

		public IEnumerable<NMFormattedStringComponent> GetFormattedComponents(string text)
		{
			var components = new List<NMFormattedStringComponent>();
			bool isBold = false;
			int position = 0;

			// Scans alternately for <b> and </b>, ignoring case, and toggles bold after each tag.
			// E.g. "a<b>b</b>c" gives "a" plain, then "b" bold, then "c" plain.
			while (position < text.Length)
			{
				string tag = isBold ? BoldEnd : BoldStart;
				int tagPosition = text.IndexOf(tag, position, System.StringComparison.OrdinalIgnoreCase);
				int end = tagPosition < 0 ? text.Length : tagPosition;

				// An empty run between adjacent tags adds nothing. An unclosed <b> leaves the rest
				// of the text bold, and empty text gives an empty list.
				if (end > position)
				{
					components.Add(new NMFormattedStringComponent { Text = text.Substring(position, end - position), IsBold = isBold });
				}

				position = tagPosition < 0 ? text.Length : tagPosition + tag.Length;
				isBold = !isBold;
			}

			return components;
		}
	}
}
