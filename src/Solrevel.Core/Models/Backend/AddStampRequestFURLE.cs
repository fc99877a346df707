/*
 * Request to add a start or stop stamp to an order. It is marked as a DataContract so it can be
 * serialized as an outbox item, and it is sent as form-urlencoded content.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.Serialization;

namespace Solrevel.Core
{
	[DataContract]
	public class AddStampRequestFURLE : IHTTPByteContent, IOutboxItem
	{
		[DataMember]
		string _orderId = "";
		[DataMember]
		DateTime _orderDayDateTime;

		/// <summary>
		/// The order's id and day date are read once when the request is built, and the Order
		/// itself is not kept.
		/// </summary>
		public AddStampRequestFURLE(Order relatedOrder, bool isStartTime, DateTime timeStamp)
		{
			_orderId = relatedOrder.OrderId;
			_orderDayDateTime = relatedOrder.OrderDayDate;

			IsStartTime = isStartTime;
			TimeStamp = timeStamp;
		}

		/// <summary>
		/// DataMember on these properties, which have private setters, lets the serializer restore
		/// them.
		/// </summary>
		[DataMember]
		public bool IsStartTime { get; private set; }

		[DataMember]
		public DateTime TimeStamp { get; private set; }

		public FormUrlEncodedContent CreateFormUrlEncodedContent()
		{
            // Only orderId, isStartTime ("True" or "False" from bool.ToString) and the formatted
            // timestamp are sent. The order day date stays local and is exposed through
            // OrderDayDateTime.
            var formUrlEncodedPairs = new Dictionary<string, string>
			{
				{ "orderId", _orderId },
                { "isStartTime", IsStartTime.ToString() },
                { "timeStamp", SaveAssign.CreateDateTimeStringInUTCFromDateTime(TimeStamp, "yyyy'-'MM'-'dd'T'HH':'mm':'ss%K") }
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

		public override string ToString()
        {
            return string.Format(@"[AddStampRequestFURLE: IsStartTime={0}, TimeStamp={1}]", IsStartTime, TimeStamp);
        }
	} // EndOf class
} // EndOf namespace
