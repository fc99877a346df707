/*
 * Binding converter that negates a bool, both when showing a value and when converting it back.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Solrevel.iOS
{
	public class InvertBoolConverter : MvxValueConverter<bool, bool>
	{
		protected override bool Convert(bool value, Type targetType, Object parameter, CultureInfo culture)
		{
			return !value;
		}

		protected override bool ConvertBack(bool value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Negating again is the exact inverse of Convert, so a value survives a round trip
			// unchanged.
			return !value;
		}
	} // EndOf class

} // EndOf namespace
