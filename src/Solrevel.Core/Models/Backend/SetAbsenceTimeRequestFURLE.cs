/*
 * Holds one absence entry for an order as an outbox item that can be stored through a data
 * contract and sent later as a form-urlencoded body. The constructor copies the day id, order id
 * and day date out of the order, so later changes to that order do not reach the request. Equality
 * compares the full generated field set, and the hash uses only the order id, so equal requests
 * share a hash.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrevel.Core
{
	/// <summary>
	/// DataContractSerializer runs no constructor when it reads these items back, so the private
	/// fields come only from the stored data members.
	/// </summary>
	[DataContract]
	public class SetAbsenceTimeRequestFURLE : IHTTPByteContent, IOutboxItem
	{
		[DataMember]
		DateTime _orderDayDateTime;

		[DataMember]
		string _dayId = "";
		[DataMember]
		string _orderId = "";
		[DataMember]
		int _absenceId;
		[DataMember]
		double _absenceDuration;
		[DataMember]
		string _comment;

		public SetAbsenceTimeRequestFURLE (Order relatedOrder, int absenceId, double absenceDuration, string comment) : base () {
			this._dayId = relatedOrder.DayId;
			this._orderId = relatedOrder.OrderId;
			this._orderDayDateTime = relatedOrder.OrderDayDate;
			this._absenceId = absenceId;
			this._absenceDuration = absenceDuration;
			this._comment = comment;
		}

		public FormUrlEncodedContent CreateFormUrlEncodedContent () {
			return new FormUrlEncodedContent (GetFormUrlEncodedContentParameterDictionary());
		}
		
		IDictionary<string, string> GetFormUrlEncodedContentParameterDictionary() {
			// The startedTimeStamp field carries the order's day date. absenceDuration uses the
			// invariant culture, so 1.5 is sent as 1.5 with a dot.
			return new Dictionary<string, string> {
				{ "dayId", _dayId },
				{ "orderId", _orderId },
				{ "startedTimeStamp", SaveAssign.CreateDateTimeStringInUTCFromDateTime(_orderDayDateTime, "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K")},
				{ "absenceId", _absenceId.ToString () },
				{ "absenceDuration", _absenceDuration.ToString (System.Globalization.CultureInfo.InvariantCulture) },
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
			var other = obj as SetAbsenceTimeRequestFURLE;
			
			if (other == null)
				return false;

			var dict = this.GetFormUrlEncodedContentParameterDictionary ();
			var dictOther = other.GetFormUrlEncodedContentParameterDictionary ();
			return dict.HasEqualContents (dictOther);
		}
		
		public override int GetHashCode ()
		{
			return (_orderId ?? "").GetHashCode ();
		}
		#endregion
	}
}
