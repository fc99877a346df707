/*
 * Picks the drawable resource id for an order list button from the order's color and a start/stop
 * state. The state comes from the binding parameter when that parameter is "start" or "stop", and
 * from the tuple's boolean otherwise.
 */
using System;
using System.Globalization;

using Solrevel.Core;

using MvvmCross.Platform.Converters;

namespace Solrevel.Droid
{
	public class ButtonStateToDrawableIdConverter : MvxValueConverter<Tuple<OrderColor, bool>, int>
	{
		protected override int Convert(Tuple<OrderColor, bool> value, Type targetType, object parameter, CultureInfo culture)
		{
			// The parameter wins whenever it is a valid keyword. For example, the parameter "STOP"
			// with Item2 false gives the stop image. The parameter "pause", or no parameter at
			// all, falls back to Item2.
			bool isStop = IsValidParameter(parameter) ? IsStopParameter(parameter) : value.Item2; // check if parameter is valid first

			if (value.Item1.Id == OrderColorId.OrderColorGreen)
			{
				if (isStop) 
				{
					return Resource.Drawable.OrderListGreenStop;
				}
				return Resource.Drawable.OrderListGreenStart;
			} 
			else if (value.Item1.Id == OrderColorId.OrderColorOrange)
			{
				if (isStop)
				{
					return Resource.Drawable.OrderListYellowStop;
				}
				return Resource.Drawable.OrderListYellowStart;
			} 
			else if (value.Item1.Id == OrderColorId.OrderColorBlue)
			{
				if (isStop)
				{
					return Resource.Drawable.OrderListBlueStop;
				}
				return Resource.Drawable.OrderListBlueStart;
			} 
			else if (value.Item1.Id == OrderColorId.OrderColorRed)
			{
				if (isStop)
				{
					return Resource.Drawable.OrderListRedStop;
				}
				return Resource.Drawable.OrderListRedStart;
			}

			// Any color id not listed above yields 0, which is not a valid resource id.
			return 0;
		}

		private static bool IsValidParameter(object parameter)
		{
			string param = parameter as string;
			// The comparison ignores case, and a parameter that is not a string becomes null and
			// fails both tests.
			return ("start".Equals(param, StringComparison.OrdinalIgnoreCase) || "stop".Equals(param, StringComparison.OrdinalIgnoreCase));
		}

		private static bool IsStopParameter(object parameter)
		{
			string param = parameter as string;
			return "stop".Equals(param, StringComparison.OrdinalIgnoreCase);
		}
	}
}
