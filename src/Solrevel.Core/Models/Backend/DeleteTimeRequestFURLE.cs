/*
 * Serializable outbox request built from an Order. Only the day id goes into the form body; the
 * order id and day date are kept as DataMembers and exposed through properties.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.Serialization;

namespace Solrevel.Core
{
	[DataContract]
	public class DeleteTimeRequestFURLE : IHTTPByteContent, IOutboxItem
	{
		[DataMember]
		string _dayId = "";
		[DataMember]
		string _orderId = "";
		[DataMember]
		DateTime _orderDayDateTime;

		/// <summary>
		/// All three values are read when the request is built, so the request no longer needs the
		/// Order after that.
		/// </summary>
		public DeleteTimeRequestFURLE(Order relatedOrder)
		{
			_dayId = relatedOrder.DayId;
			_orderId = relatedOrder.OrderId;
			_orderDayDateTime = relatedOrder.OrderDayDate;
		}

		public FormUrlEncodedContent CreateFormUrlEncodedContent()
		{
            var formUrlEncodedPairs = new Dictionary<string, string>
			{
                { "dayId", _dayId },
			};
			return new FormUrlEncodedContent(formUrlEncodedPairs);
        }

		public string OrderId
		{
			get { return _orderId; }
		}

		public DateTime OrderDayDateTime
		{
			get { return _orderDayDateTime; }
		}
	} // EndOf class
} // EndOf namespace
