/*
 * Represents one work period as two DateTime values, where default(DateTime) means not set, and
 * exposes them to JSON as timestamp strings. The string getters format a set value with a pattern
 * ending in the K time-zone marker and return null when the value is unset. The setters parse
 * through SaveAssign back into the DateTime properties. Duration and ToString resolve
 * ICurrentTimeService from Mvx, so that service must be registered before either is used.
 */
using System;
using Newtonsoft.Json;
using MvvmCross.Platform;

namespace Solrevel.Core
{
	/// <summary>
	/// Used as JSON model for work time informations.
	/// </summary>
	public class WorkInterval
	{
		[JsonProperty (PropertyName = "startedTimestamp")]
		public string StartedTimestamp {
			get {
				// An unset start is written as null, not as the formatted year-one date.
				if (StartedDateTime != default (DateTime)) {
					return SaveAssign.CreateDateTimeStringInUTCFromDateTime(StartedDateTime,
					                                                    "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K");
				}
				
				return null;
			}
			set => StartedDateTime = SaveAssign.CreateDateTimeInUTCFromDateString(value, "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K");
		}
		
		[JsonProperty (PropertyName = "endedTimestamp")]
		public string EndedTimestamp {
			get {
				if (EndedDateTime != default (DateTime)) {
					return SaveAssign.CreateDateTimeStringInUTCFromDateTime(EndedDateTime,
					                                                    "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K");
				}
				
				return null;
			}
			set => EndedDateTime = SaveAssign.CreateDateTimeInUTCFromDateString(value, "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K");
		}

        [JsonIgnore]
		public DateTime StartedDateTime { get; set; }

        [JsonIgnore]
		public string StartedDateTimeReadableString {
			get {
				return SaveAssign.CreateDateTimeStringInLocalTimeFromDateTime(
					StartedDateTime, "HH\\:mm");
			}
		}

        [JsonIgnore]
		public DateTime EndedDateTime { get; set; }

        [JsonIgnore]
		public string EndedDateTimeReadableString {
			get {
				return SaveAssign.CreateDateTimeStringInLocalTimeFromDateTime(
					EndedDateTime, "HH\\:mm");
			}
		}

        [JsonIgnore]
		public TimeSpan Duration {
			get {
				var systemCurrentTimeService = Mvx.Resolve<ICurrentTimeService>();
				
				// Closed interval: a start of 08:00 and an end of 12:30 give 4:30.
				if (StartedDateTime != default (DateTime) && EndedDateTime != default (DateTime)) {
					return EndedDateTime - StartedDateTime;
				} else if (StartedDateTime != default (DateTime) && EndedDateTime == default (DateTime)) {
					// Open interval, measured up to UtcNow: a start of 08:00 with UtcNow at 09:15
					// gives 1:15. With no start, the result is zero.
					return systemCurrentTimeService.UtcNow - StartedDateTime;
				}
				
				return default(TimeSpan);
			}
		}	

		public WorkInterval ()
		{
            StartedDateTime = default (DateTime);
            EndedDateTime = default (DateTime);
        }
		
		public bool HasSameStartedDateTimeAs (WorkInterval workInterval) {
			// The pattern stops at minutes, so 08:15:10 and 08:15:59 match, while 08:15:59 and
			// 08:16:00 do not.
			string timeStampStringHoursAndMinuteUTC = SaveAssign.CreateDateTimeStringInUTCFromDateTime(
				StartedDateTime,
				"yyyy'-'MM'-'dd'T'HH':'mm%K");
			
			string otherTimeStampStringHoursAndMinuteUTC = SaveAssign.CreateDateTimeStringInUTCFromDateTime(
				workInterval.StartedDateTime,
				"yyyy'-'MM'-'dd'T'HH':'mm%K");
			
			return String.Equals (timeStampStringHoursAndMinuteUTC, otherTimeStampStringHoursAndMinuteUTC, StringComparison.Ordinal);
		}
		
		public TimeSpan GetOffsetToWorkInterval (WorkInterval workInterval) {
			// Gap from this end to the other start: an end of 10:00 and a next start of 10:15 give
			// 0:15. An overlap gives a negative span, and an unset side gives zero.
			if (EndedDateTime != default(DateTime) && workInterval.StartedDateTime != default(DateTime)) {
				return workInterval.StartedDateTime - this.EndedDateTime;
			}
			
			return default(TimeSpan);
		}
		
		public override string ToString ()
		{
            return $"[WorkInterval: StartedTimestamp={StartedTimestamp}, EndedTimestamp={EndedTimestamp}, Duration={Duration}]";
		}
	}
}
