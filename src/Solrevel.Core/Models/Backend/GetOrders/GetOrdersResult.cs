/*
 * Newtonsoft.Json models for the get-orders response: a result with status, server time, absence
 * types and days, where each day holds its orders. Dates arrive as strings and are turned into
 * DateTime values in the property setters through SaveAssign. JsonIgnore keeps those DateTime
 * forms out of the JSON. Status is not stored; it is worked out from the raw status string each
 * time it is read.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Solrevel.Core
{
    public class AbsenceType
    {
		[JsonProperty("absenceID")]
		public int AbsenceId;

		[JsonProperty("absenceType")]
		public string AbsenceDescription;

		public AbsenceType()
        {
            // Int32.MinValue stays in place when the JSON has no absenceID.
            AbsenceId = Int32.MinValue;
            AbsenceDescription = "";
        }
    }


    public class Day
    {
        /// <summary>
        /// This private DateTime holds the date. Only DateString is serialized, and both Date and
        /// ReadableGermanDateString read from this value.
        /// </summary>
        [JsonIgnore]
        private DateTime DateTime { get; set; }
        [JsonProperty("date")]
        public String DateString
        {
            get
            {
                return SaveAssign.CreateDateOnlyStringFromDateTime(DateTime);
            }
            set
            {
                // During deserialization this setter parses the date-only string into the backing
                // DateTime.
                DateTime = SaveAssign.CreateDateTimeWithDateOnlyFromDateString(value);
            }
        }
        [JsonIgnore]
        public DateTime Date
        {
            get
            {
                return DateTime;
            }
        }
        [JsonIgnore]
        public String ReadableGermanDateString
        {
            get
            {
                return SaveAssign.CreateDateTimeStringInLocalTimeFromDateTime(DateTime, "dd.MM.yyyy");
            }
        }


        [JsonProperty("orders")]
        public List<Order> Orders { get; set; }

        public Day()
        {
            // The list starts empty, so a day whose JSON has no orders key ends up with an empty
            // list instead of null.
            Orders = new List<Order>();
        }
    }


    public class GetOrdersResultJSON
    {
        /// <summary>
        /// A status that is missing or null counts as success.
        /// </summary>
        private const String StatusOK = null;
        private const String StatusFailed = "failed";
        

        [JsonIgnore]
        public bool HasSuccessStatus
        {
            get
            {
                return Status == GetOrdersResultStatus.OK;
            }
        }


        [JsonIgnore]
        public GetOrdersResultStatus Status
        {
            get
            {
                // This is worked out again on every read, so it always matches the current
                // StatusString.
                return GetOrdersResultStatusWithString(StatusString);
            }
        }


        [JsonProperty("status")]
        public string StatusString { get; set; }


        [JsonProperty("message")]
        public string StatusMessage { get; set; }


        [JsonIgnore]
        public DateTime ServertimeDateTime { get; set; }

        [JsonProperty("servertime")]
        public string Servertime
        {
            get
            {
                // The server time uses a pattern with fractional seconds; the getter and setter
                // use the same pattern, so values can be read and written back in the same form.
                return SaveAssign.CreateDateTimeStringInUTCFromDateTime(ServertimeDateTime, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'FFF%K");
            }
            set
            {
                ServertimeDateTime = SaveAssign.CreateDateTimeInUTCFromDateString(value, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'FFF%K");
            }
        }


        [JsonProperty("serverversion")]
        public String ServerVersion { get; set; }


        [JsonProperty("allowAbsenceEdit")]
        public bool AllowAbsenceEdit { get; set; }


        [JsonProperty("absenceTypes")]
        public List<AbsenceType> AbsenceTypes { get; set; }

        [JsonProperty("days")]
        public List<Day> Days { get; set; }


        public GetOrdersResultJSON()
        {
            // Both lists start empty, so missing keys in the JSON leave empty lists instead of
            // null.
            AbsenceTypes = new List<AbsenceType>();
            Days = new List<Day>();
        }

        /// <summary>
        /// null gives OK, "failed" in any letter case (for example "FAILED") gives Failed, and any
        /// other text (for example "ok") gives Unknown.
        /// </summary>
        private GetOrdersResultStatus GetOrdersResultStatusWithString(string statusString)
        {
            if (statusString == null)
            {
                return GetOrdersResultStatus.OK;
            }
            else if (statusString.ToLower() == StatusFailed)
            {
                return GetOrdersResultStatus.Failed;
            }
            else
            {
                return GetOrdersResultStatus.Unknown;
            }
        }
    }
}
