/*
 * Holds one work-time entry for an order as an outbox item that can be stored through a data
 * contract and sent later as a form-urlencoded body. Order data is copied at construction. Both
 * timestamps are formatted with a pattern ending in the K time-zone marker, and the break duration
 * and comment are sent as given. Two requests are equal only when every generated field matches,
 * and the hash uses only the order id.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrevel.Core
{
	/// <summary>
	/// Used for x-www-form-urlencoded requests to save work time.
	/// </summary>
    [DataContract]
	public class SetWorkTimeRequestFURLE : IHTTPByteContent, IOutboxItem   
	{
		[DataMember]
		DateTime _orderDayDateTime;
		
		[DataMember]
		string _dayId = "";        
		[DataMember]
		string _orderId = "";  
        /// <summary>
        /// Public with a private setter, yet still stored as a data member alongside the private
        /// fields.
        /// </summary>
        [DataMember]
        public DateTime StartedTimeStamp { get; private set; }
		[DataMember]
		DateTime _endedTimeStamp;
		[DataMember]
		double _breakDuration;
		[DataMember]
		string _comment;
		
		public SetWorkTimeRequestFURLE (Order relatedOrder, DateTime startedTimeStamp, DateTime endedTimeStamp, double breakDuration, string comment) : base () {
			this._dayId = relatedOrder.DayId;
			this._orderId = relatedOrder.OrderId;
			this._orderDayDateTime = relatedOrder.OrderDayDate;
            StartedTimeStamp = startedTimeStamp;
			this._endedTimeStamp = endedTimeStamp;
			this._breakDuration = breakDuration;
			this._comment = comment;
		}
		
		public FormUrlEncodedContent CreateFormUrlEncodedContent () {
			return new FormUrlEncodedContent (GetFormUrlEncodedContentParameterDictionary());
		}
		
		IDictionary<string, string> GetFormUrlEncodedContentParameterDictionary() {
			return new Dictionary<string, string> {
				{ "dayId", _dayId },
				{ "orderId", _orderId },
				{ "startedTimeStamp", SaveAssign.CreateDateTimeStringInUTCFromDateTime(StartedTimeStamp, "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K")},
				{ "endedTimeStamp", SaveAssign.CreateDateTimeStringInUTCFromDateTime(_endedTimeStamp,   "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K") },
				{ "breakDuration", _breakDuration.ToString () },
				{ "comment", _comment }
			};	
		}
		
		public string OrderId {
			get {
				return _orderId;
			}
		}
		
		public DateTime OrderDayDateTime {
			get {
				return _orderDayDateTime;
			}
		}

		#region Equality
		public override bool Equals (object obj)
		{
			var other = obj as SetWorkTimeRequestFURLE;
			
			if (other == null)
				return false;

			var dict = this.GetFormUrlEncodedContentParameterDictionary ();
			var dictOther = other.GetFormUrlEncodedContentParameterDictionary ();
			return dict.HasEqualContents (dictOther);
		}
		
		/// <summary>
		/// Hashing the order id alone agrees with Equals, since equal field sets include equal
		/// order ids; a null id hashes like the empty string.
		/// </summary>
		public override int GetHashCode ()
		{
			return (_orderId ?? "").GetHashCode ();
		}
		#endregion
	}
}
