/*
 * Carries the duration picked in the dialog to TimeSpanPickedAction handlers.
 */
using System;

namespace Solrevel.Droid
{
	public class TimeSpanPickerEventArgs : EventArgs
	{
		public TimeSpanPickerEventArgs(TimeSpan timeSpan)
		{
			TimeSpan = timeSpan;
		}

		public TimeSpan TimeSpan { get; }
	}
}
