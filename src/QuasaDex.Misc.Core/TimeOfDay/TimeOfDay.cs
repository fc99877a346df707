using System;
using System.Globalization;

namespace QuasaDex.Misc.Core.TimeOfDay
{
	/// <summary>
	/// Represents a time of day, as displayed on a clock, with no reference to a calendar.
	/// </summary>
	public struct TimeOfDay : IComparable<TimeOfDay>, IFormattable
	{
		private const int MinutesPerHour = 60;
		private const int SecondsPerHour = 60 * MinutesPerHour;
		private const int SecondsPerMinute = 60;

		private int _hours;
		private int _minutes;
		private int _seconds;

		/// <summary>
		/// Inititalizes a TimeOfDay instance.
		/// </summary>
		/// <param name="hours">Hour, between 0 and 23 inclusive</param>
		/// <param name="minutes">Minute, between 0 and 59 inclusive</param>
		/// <param name="seconds">Second, between 0 and 59 inclusive.</param>
		/// <exception cref="ArgumentException">Any parameter value is out of range.</exception>
		public TimeOfDay(int hours, int minutes, int seconds = 0)
		{
			// A struct constructor must assign every field before it can use the property setters,
			// so the raw values are stored first and then validated through the setters.
			_hours = hours;
			_minutes = minutes;
			_seconds = seconds;

			// validate via property sets
			Hours = _hours;
			Minutes = _minutes;
			Seconds = _seconds;
		}

		/// <summary>
		/// Gets or sets the hour
		/// </summary>
		/// <remarks>Between 0 and 23 inclusive</remarks>
		/// <exception cref="ArgumentException">The value specified is out of range.</exception>
		public int Hours
		{
			get { return _hours; }
			set
			{
				if (value >= 0 && value < 24)
				{
					_hours = value;
				}
				else
				{
					throw new ArgumentException("Hours must be between 0 (inclusive) and 24 (exclusive)");
				}
			}
		}

		/// <summary>
		/// Gets the minute, between 0 and 59 inclusive.
		/// </summary>
		/// <exception cref="ArgumentException">The value specified is out of range.</exception>
		public int Minutes
		{
			get
			{
				return _minutes;
			}
			set
			{
				if (value >= 0 && value < MinutesPerHour)
				{
					_minutes = value;
				}
				else
				{
					throw new ArgumentException("Minutes must be between 0 (inclusive) and 60 (exclusive)");
				}
			}
		}

		/// <summary>
		/// Gets the second, between 0 and 59 inclusive.
		/// </summary>
		/// <exception cref="ArgumentException">The value specified is out of range.</exception>
		public int Seconds
		{
			get
			{
				return _seconds;
			}
			set
			{
				if (value >= 0 && value < SecondsPerMinute)
				{
					_seconds = value;
				}
				else
				{
					throw new ArgumentException("Seconds must be between 0 (inclusive) and 60 (exclusive)");
				}
			}
		}

		/// <summary>
		/// The setter changes hours and minutes and leaves seconds as they were. For example, 125
		/// gives 02:05. Values of 1440 or more throw from Hours. Negative values throw from Minutes
		/// after Hours has already been set to 0.
		/// </summary>
		public int TotalMinutes
		{
			get
			{
				return Hours * MinutesPerHour + Minutes;
			}
			set
			{
				Hours = value / MinutesPerHour;
				Minutes = value % MinutesPerHour;
			}
		}

		/// <summary>
		/// For example, 01:02:03 gives 3723, and setting 3723 gives back 1 h, 2 min and 3 s. The
		/// valid range is 0 to 86399, and setting 86400 or more throws from Hours.
		/// </summary>
		public int TotalSeconds
		{
			get
			{
				return Hours * SecondsPerHour + Minutes * SecondsPerMinute + Seconds;
			}
			set
			{
				Hours = value / SecondsPerHour;
				var remainder = value % SecondsPerHour;
				Minutes = remainder / SecondsPerMinute;
				Seconds = remainder % SecondsPerMinute;

			}
		}

		/// <summary>
		/// Parses the given string into an instance of Time of Day. 
		/// </summary>
		/// <param name="timeOfDayString">String to be parsed. Must be in hh:mm:ss or hh:mm format.</param>
		/// <returns>TimeOfDay instance.</returns>
		public static TimeOfDay Parse(string timeOfDayString)
		{
			// Null is treated as empty and ends in the ArgumentException below. int.TryParse
			// accepts single digits, signs and surrounding spaces, so "7:5" parses. Out-of-range
			// parts such as "24:00" throw ArgumentException from the constructor.
			var components = (timeOfDayString ?? string.Empty).Split(':');
			int hours;
			int minutes;
			if (components.Length == 2)
			{
				if (int.TryParse(components[0], out hours) && int.TryParse(components[1], out minutes))
				{
					return new TimeOfDay(hours, minutes);
				}
			}
			else
			{
				int seconds;
				if (components.Length == 3 && int.TryParse(components[0], out hours) && int.TryParse(components[1], out minutes) && int.TryParse(components[2], out seconds))
				{
					return new TimeOfDay(hours, minutes, seconds);
				}
			}
			throw new ArgumentException(string.Format("String must either be in hh:mm or hh:mm:ss format but was '{0}'", timeOfDayString));
		}

		/// <summary>
		/// Parses the given string into a TimeOfDay instance, the result of which is returned in "out result' rather than by return value. 
		/// </summary>
		/// <param name="timeOfDayString">String to be parsed. Must be in hh:mm:ss or hh:mm format.</param>
		/// <param name="result">Output value containing the TimeOfDay instance, if parsing succeeds</param>
		/// <returns>True, if parsing the string succeeds, false otherwise.</returns>
		public static bool TryParse(string timeOfDayString, out TimeOfDay result)
		{
			// Parse throws only ArgumentException for bad input, so catching it covers every
			// failure. On failure the result is default(TimeOfDay), which is 00:00:00, so callers
			// must check the return value.
			try
			{
				result = Parse(timeOfDayString);
				return true;
			}
			catch (ArgumentException)
			{
				result = default(TimeOfDay);
				return false;
			}
		}

		/// <summary>
		/// Compares the current object with another object of the same type.
		/// </summary>
		/// <remarks>See IComparable interface definitions</remarks>
		/// <param name="other">An instance of TimeOfDay.</param>
		/// <returns>A negative value, zero or a positive value</returns>
		public int CompareTo(TimeOfDay other)
		{
			// TotalSeconds lies between 0 and 86399, so the subtraction cannot overflow.
			return TotalSeconds - other.TotalSeconds;
		}

		/// <summary>
		/// Returns true if the two instances are equal, i.e. have the exact same therms of TimeOfDay.
		/// </summary>
		/// <param name="firstTimeOfDay">First TimeOfDay instance.</param>
		/// <param name="secondTimeOfDay">Second TimeOfDay instance.</param>
		public static bool operator ==(TimeOfDay firstTimeOfDay, TimeOfDay secondTimeOfDay)
		{
			return firstTimeOfDay.Equals(secondTimeOfDay);
		}

		/// <summary>
		/// Returns true if the two instances are not equal, i.e. do not have the exact same therms of TimeOfDay.
		/// </summary>
		/// <param name="firstTimeOfDay">First TimeOfDay instance.</param>
		/// <param name="secondTimeOfDay">Second TimeOfDay instance.</param>
		public static bool operator !=(TimeOfDay firstTimeOfDay, TimeOfDay secondTimeOfDay)
		{
			return !firstTimeOfDay.Equals(secondTimeOfDay);
		}

		/// <summary>
		/// Returns true if the first instance represents a TimeOfDay before the second.
		/// </summary>
		/// <param name="firstTimeOfDay">First TimeOfDay instance.</param>
		/// <param name="secondTimeOfDay">Second TimeOfDay instance.</param>
		public static bool operator <(TimeOfDay firstTimeOfDay, TimeOfDay secondTimeOfDay)
		{
			return firstTimeOfDay.CompareTo(secondTimeOfDay) < 0;
		}

		/// <summary>
		/// Returns true if the first instance represents a TimeOfDay after the second.
		/// </summary>
		/// <param name="firstTimeOfDay">First TimeOfDay instance.</param>
		/// <param name="secondTimeOfDay">Second TimeOfDay instance.</param>
		public static bool operator >(TimeOfDay firstTimeOfDay, TimeOfDay secondTimeOfDay)
		{
			return firstTimeOfDay.CompareTo(secondTimeOfDay) > 0;
		}

		/// <summary>
		/// Returns true if the first instance represents a TimeOfDay before or at the same TimeOfDay, when comparing the second, respectively.
		/// </summary>
		/// <param name="firstTimeOfDay">First TimeOfDay instance.</param>
		/// <param name="secondTimeOfDay">Second TimeOfDay instance.</param>
		public static bool operator <=(TimeOfDay firstTimeOfDay, TimeOfDay secondTimeOfDay)
		{
			return firstTimeOfDay.CompareTo(secondTimeOfDay) <= 0;
		}

		/// <summary>
		/// Returns true if the first instance represents a TimeOfDay after or at the same TimeOfDay, when comparing the second, respectively.
		/// </summary>
		/// <param name="firstTimeOfDay">First TimeOfDay instance.</param>
		/// <param name="secondTimeOfDay">Second TimeOfDay instance.</param>
		public static bool operator >=(TimeOfDay firstTimeOfDay, TimeOfDay secondTimeOfDay)
		{
			return firstTimeOfDay.CompareTo(secondTimeOfDay) >= 0;
		}

		/// <summary>
		/// Returns true if the instance represents a TimeOfDay before the TimeOfDay of the DateTime instance.
		/// </summary>
		/// <param name="timeOfDay">TimeOfDay instance.</param>
		/// <param name="dateTime">DateTTime instance.</param>
		public static bool operator <(TimeOfDay timeOfDay, DateTime dateTime)
		{
			return timeOfDay < dateTime.GetTimeOfDay();
		}

		/// <summary>
		/// Returns true if the instance represents a TimeOfDay after the TimeOfDay of the DateTime instance.
		/// </summary>
		/// <param name="timeOfDay">TimeOfDay instance.</param>
		/// <param name="dateTime">DateTTime instance.</param>
		public static bool operator >(TimeOfDay timeOfDay, DateTime dateTime)
		{
			return timeOfDay > dateTime.GetTimeOfDay();
		}
		/// <summary>
		/// Returns true if the instance represents a TimeOfDay before or at the same TimeOfDay of the DateTime instance.
		/// </summary>
		/// <param name="timeOfDay">TimeOfDay instance.</param>
		/// <param name="dateTime">DateTTime instance.</param>
		public static bool operator <=(TimeOfDay timeOfDay, DateTime dateTime)
		{
			return timeOfDay <= dateTime.GetTimeOfDay();
		}

		/// <summary>
		/// Returns true if the instance represents a TimeOfDay after or at the same TimeOfDay of the DateTime instance.
		/// </summary>
		/// <param name="timeOfDay">TimeOfDay instance.</param>
		/// <param name="dateTime">DateTTime instance.</param>
		public static bool operator >=(TimeOfDay timeOfDay, DateTime dateTime)
		{
			return timeOfDay >= dateTime.GetTimeOfDay();
		}

		/// <summary>
		/// Returns true if the instance represents the same TimeOfDay as the 'other' instance.
		/// </summary>
		/// <param name="obj">TimeOfDay instance to compare with.</param>
		public override bool Equals(object obj)
		{
			if(obj is TimeOfDay)
			{
				// Equality compares total seconds only, which matches CompareTo and GetHashCode.
				return TotalSeconds == ((TimeOfDay)obj).TotalSeconds;
			}
			else	
			{
				return false;
			}
		}

		/// <summary>
		/// Returns a hash code value for the instance.
		/// </summary>
		public override int GetHashCode()
		{
			// Equal instances have equal TotalSeconds, so the hash agrees with Equals.
			return (TotalSeconds);
		}

		/// <summary>
		/// DEPRECATED! USE ToString("t") instead!
		/// Gives the string representation of the type in HH:mm format
		/// </summary>
		[Obsolete("Use ToString(\"t\") instead")]
		public string ToShortString()
		{
			// With the invariant culture, "t" formats as HH:mm and "T" as HH:mm:ss. For example,
			// 13:05:09 gives "13:05" and "13:05:09".
			return string.Format(CultureInfo.InvariantCulture, "{0:t}", this);
		}

		/// <summary>
		/// Gives the string representation of the type, using the the HH:mm:ss format.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:T}", this);
		}


		/// <summary>
		/// Gives the string representation of the instance using a format specificer and the current format provider.
		/// </summary>
		/// <param name="format">Format specifier</param>
		public string ToString(string format)
		{
			// Uses the current culture. The format is spliced into a composite format string, so
			// it must not contain braces.
			return string.Format("{0:" + format + "}", this);
		}
		/// <summary>
		/// Gives the string representation of the instance using a format specificer and a format provider.
		/// </summary>
		/// <param name="format">Format specifier</param>
		/// <param name="formatProvider">Current formatprovider.</param>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			// The date 0001-01-01 is only a carrier for the time. Date specifiers in the format
			// print that date, and offset specifiers such as "zzz" print the local offset because
			// the Kind is Local.
			var mockedDateTime = new DateTime(1, 1, 1, Hours, Minutes, Seconds, DateTimeKind.Local);
			return mockedDateTime.ToString(format, formatProvider);
		}
	}
}
