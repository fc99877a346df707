using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrevel.Core
{
	/// <summary>
	/// Helpers that normalise and merge the work intervals of orders.
	/// </summary>
	public static class OrderUtils
	{
		/// <summary>
		/// Keeps closed intervals and joins each start-only interval to its end-only counterpart,
		/// then sorts by start. Only the last interval may stay open. A null list gives null.
		/// </summary>
		public static List<WorkInterval> SortAndJoinWorkIntervals(IList<WorkInterval> workIntervals)
		{
			if (workIntervals == null)
			{
				return null;
			}
			var sortedWorkIntervals = new List<WorkInterval>();

			for (var i = 0; i < workIntervals.Count; i++)
			{
				var workInterval = workIntervals[i];
				// Intervals without a start are never added directly. End-only ones survive only
				// by being joined to a start.
				if ((workInterval.StartedTimestamp != null) && (workInterval.EndedTimestamp != null))
				{
					sortedWorkIntervals.Add(workInterval);
				}
				else
				if (workInterval.StartedTimestamp != null)
				{
					var matchingWorkInterval = FindWorkIntervalForJoining(workInterval, workIntervals);
					if (matchingWorkInterval != null)
					{
						// A new instance is built, so neither input interval is changed by the
						// join.
						var joinedWorkInterval = new WorkInterval {StartedTimestamp = workInterval.StartedTimestamp, EndedTimestamp = matchingWorkInterval.EndedTimestamp};
						sortedWorkIntervals.Add(joinedWorkInterval);
					}
					else
					{
						sortedWorkIntervals.Add(workInterval);
					}
				}
			}
			sortedWorkIntervals = sortedWorkIntervals.OrderBy(arg => arg.StartedDateTime).ToList();
			// Starts at Count - 2 so the latest interval may stay open; earlier open intervals are
			// removed. Walking backwards keeps indices valid after RemoveAt.
			for (var i = sortedWorkIntervals.Count - 2; i >= 0; i--)
			{
				if (sortedWorkIntervals[i].EndedTimestamp == null)
				{
					sortedWorkIntervals.RemoveAt(i);
				}
			}
			return sortedWorkIntervals;
		}

		/// <summary>
		/// Picks the end-only interval with the earliest end after workInterval's start, unless
		/// another interval starts in between. Returns null when nothing qualifies. The interval
		/// itself is skipped, since its start is not later than its own.
		/// </summary>
		static WorkInterval FindWorkIntervalForJoining(WorkInterval workInterval, IList<WorkInterval> workIntervals)
		{
			WorkInterval result = null;
			var distance = DateTime.MaxValue;
			for (var i = 0; i < workIntervals.Count; i++)
			{
				var currentWorkInterval = workIntervals[i];
				if ((currentWorkInterval.StartedTimestamp == null) && (workInterval.StartedDateTime < currentWorkInterval.EndedDateTime))
				{
					if (currentWorkInterval.EndedDateTime < distance)
					{
						result = currentWorkInterval;
						distance = result.EndedDateTime;
					}
				}
				else
				if ((currentWorkInterval.StartedTimestamp != null) && (currentWorkInterval.StartedDateTime > workInterval.StartedDateTime) && (currentWorkInterval.StartedDateTime < distance))
				{
					// A later start lying before the best end found so far means that end belongs
					// to the other interval. Ends after this start are then rejected.
					result = null;
					distance = currentWorkInterval.StartedDateTime;
				}
			}
			return result;
		}

		/// <summary>
		/// Merge in WorkIntervals of the source order that are not in the destination order.
		///
		/// Used when merging work intervals of the tracking order into those of a new order merged from different sources
		///   (this order has not WorkInterval from the stop stamp if tracking is stopped.)
		///
		/// WorkIntervals from sourceOrder are compared by their StartedDateTime to WorkIntervals of destinationOrder.
		/// </summary>
		/// <param name="sourceOrder">The start and end stamps of all WorkIntervals of this order are added to destinationOrder if they are not already in</param>
		/// <param name="destinationOrder">All start and stamps of all WorkIntervals of this order are preserved. They are not changed by this method</param>
		public static void MergeWorkIntervals(Order sourceOrder, Order destinationOrder)
		{
			var newWorkIntervals =
				from workInterval in sourceOrder.WorkIntervals
				where !destinationOrder.WorkIntervals.Any(newWorkInterval => newWorkInterval.HasSameStartedDateTimeAs(workInterval))
				select new WorkInterval { StartedDateTime = workInterval.StartedDateTime, EndedDateTime = workInterval.EndedDateTime };
			destinationOrder.AddWorkIntervals(newWorkIntervals);
		}
	}
}
