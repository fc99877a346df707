/*
 * Exception that carries a get-orders result whose status was not successful.
 */
using System;

namespace Solrevel.Core
{
	public class GetOrdersUnsuccessfulException : Exception
	{
		readonly GetOrdersResultJSON _getOrdersResult;

		/// <summary>
		/// The base message reads the result's properties, so getOrdersResult must not be null.
		/// </summary>
		public GetOrdersUnsuccessfulException(GetOrdersResultJSON getOrdersResult) : base($"GetOrdersResult with unsuccessful status received: status={getOrdersResult.StatusString}, message={getOrdersResult.StatusMessage}")
		{
			_getOrdersResult = getOrdersResult;
		}

		public GetOrdersResultJSON GetOrdersResult
		{
			get { return _getOrdersResult; }
		}
	}
} // EndOf namespace
