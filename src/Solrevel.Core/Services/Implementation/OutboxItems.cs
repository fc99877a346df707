/*
 * A serializable outbox queue that holds four kinds of pending time-tracking requests in separate
 * sorted dictionaries, keyed by one shared counter. Because every added item takes the next
 * counter value, PopNextOutboxItem can return items in insertion order across all four kinds by
 * taking the smallest first key. One lock object guards adding, popping, searching and cloning.
 * The counter restarts at zero whenever the queue empties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Solrevel.Core
{
    [DataContract]
    public class OutboxItems
    {
        /// <summary>
        /// Next sequence number to assign; it is shared by all four dictionaries, so no key appears
        /// in more than one of them.
        /// </summary>
        [DataMember] private int Key;
        [DataMember] private SortedDictionary<int, AddStampRequestFURLE> StampRequests;
        [DataMember] private SortedDictionary<int, SetWorkTimeRequestFURLE> WorkTimeRequests;
        [DataMember] private SortedDictionary<int, SetAbsenceTimeRequestFURLE> AbsenceTimeRequests;
        [DataMember] private SortedDictionary<int, DeleteTimeRequestFURLE> DeleteTimeRequests;

        /// <summary>
        /// Not a data member, so it is recreated on deserialization rather than read from the
        /// stream.
        /// </summary>
        private object _lockObject;

        /// <summary>
        /// DataContract deserialization does not run the constructor, so this hook is what gives a
        /// deserialized instance a usable lock object.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext ctx)
        {
            InitializeLockObject();
        }


        private void InitializeLockObject()
        {
            this._lockObject = new object();
        }

        public int Count
        {
            get { return StampRequests.Count + WorkTimeRequests.Count + AbsenceTimeRequests.Count + DeleteTimeRequests.Count; }
        }


        /// <summary>
        /// Returns int.MaxValue for an empty dictionary, so that dictionary never wins the minimum
        /// in PopNextOutboxItem while another one holds items.
        /// </summary>
        private int FirstStampRequestsKey
        {
            get
            {
                if (StampRequests.Count <= 0)
                    return int.MaxValue;

                return StampRequests.Keys.First();
            }
        }

        private int FirstWorkTimeRequestsKey
        {
            get
            {
                if (WorkTimeRequests.Count <= 0)
                    return int.MaxValue;

                return WorkTimeRequests.Keys.First();
            }
        }

        private int FirstAbsenceTimeRequestsKey
        {
            get
            {
                if (AbsenceTimeRequests.Count <= 0)
                    return int.MaxValue;

                return AbsenceTimeRequests.Keys.First();
            }
        }

        private int FirstDeleteTimeRequestsKey
        {
            get
            {
                if (DeleteTimeRequests.Count <= 0)
                    return int.MaxValue;

                return DeleteTimeRequests.Keys.First();
            }
        }

        public OutboxItems()
        {
            Key = 0;
            StampRequests = new SortedDictionary<int, AddStampRequestFURLE>();
            WorkTimeRequests = new SortedDictionary<int, SetWorkTimeRequestFURLE>();
            AbsenceTimeRequests = new SortedDictionary<int, SetAbsenceTimeRequestFURLE>();
            DeleteTimeRequests = new SortedDictionary<int, DeleteTimeRequestFURLE>();
            InitializeLockObject();
        }

        /// <summary>
        /// Dispatches the item by its runtime type to the matching dictionary under the current
        /// Key, then advances Key.
        /// </summary>
        public void AddOutboxItem(IOutboxItem item)
        {
            lock (this._lockObject)
            {
                if (item is AddStampRequestFURLE)
                    StampRequests.Add(Key, item as AddStampRequestFURLE);
                else if (item is SetWorkTimeRequestFURLE)
                    WorkTimeRequests.Add(Key, item as SetWorkTimeRequestFURLE);
                else if (item is SetAbsenceTimeRequestFURLE)
                    AbsenceTimeRequests.Add(Key, item as SetAbsenceTimeRequestFURLE);
                else if (item is DeleteTimeRequestFURLE)
                    DeleteTimeRequests.Add(Key, item as DeleteTimeRequestFURLE);

                Key++;
            }
        }

        /// <summary>
        /// Returns null when the queue is empty; otherwise it removes and returns the item with the
        /// lowest key across all four dictionaries.
        /// </summary>
        public IOutboxItem PopNextOutboxItem()
        {
            lock (this._lockObject)
            {
                IOutboxItem result = null;

                if (Count > 0)
                {
                    // Example: stamps at keys 0 and 3, a work time at 1 and a delete at 2 pop in
                    // the order stamp 0, work time 1, delete 2, stamp 3.
                    List<int> keys = new List<int>() {FirstStampRequestsKey, FirstWorkTimeRequestsKey, FirstAbsenceTimeRequestsKey, FirstDeleteTimeRequestsKey};
                    int firstKey = keys.Min();

                    // Keys are unique across the dictionaries, so exactly one branch matches the
                    // minimum.
                    if(firstKey == FirstStampRequestsKey)
                    {
                        AddStampRequestFURLE first;
                        StampRequests.TryGetValue(firstKey, out first);
                        StampRequests.Remove(firstKey);
                        result = first;
                    }
                    else if (firstKey == FirstWorkTimeRequestsKey)
                    {
                        SetWorkTimeRequestFURLE first;
                        WorkTimeRequests.TryGetValue(firstKey, out first);
                        WorkTimeRequests.Remove(firstKey);
                        result = first;
                    }
                    else if (firstKey == FirstAbsenceTimeRequestsKey)
                    {
                        SetAbsenceTimeRequestFURLE first;
                        AbsenceTimeRequests.TryGetValue(firstKey, out first);
                        AbsenceTimeRequests.Remove(firstKey);
                        result = first;
                    }
                    else if (firstKey == FirstDeleteTimeRequestsKey)
                    {
                        DeleteTimeRequestFURLE first;
                        DeleteTimeRequests.TryGetValue(firstKey, out first);
                        DeleteTimeRequests.Remove(firstKey);
                        result = first;
                    }
                }

                // Once the last item is popped, numbering starts again at zero.
                ResetKeyIfQueueIsEmpty();

                return result;
            }
        }

        /// <summary>
        /// True when any queued request has the order's OrderId and falls on its OrderDayDate.
        /// Stamps compare TimeStamp.Date and work times compare StartedTimeStamp.Date, while
        /// absence and delete requests compare OrderDayDateTime directly.
        /// </summary>
        public bool ContainsItemForOrder(Order order)
        {
            lock (this._lockObject)
            {
                var stamps = StampRequests.Values.Where(arg => arg.OrderId == order.OrderId && arg.TimeStamp.Date == order.OrderDayDate);
                var worktimes = WorkTimeRequests.Values.Where(arg => arg.OrderId == order.OrderId && arg.StartedTimeStamp.Date == order.OrderDayDate);
                var absenceTimes = AbsenceTimeRequests.Values.Where(arg => arg.OrderId == order.OrderId && arg.OrderDayDateTime == order.OrderDayDate);
                var deleteTimes = DeleteTimeRequests.Values.Where(arg => arg.OrderId == order.OrderId && arg.OrderDayDateTime == order.OrderDayDate);

                return stamps.Count() > 0 || worktimes.Count() > 0 || absenceTimes.Count() > 0 || deleteTimes.Count() > 0;
            }
        }

        /// <summary>
        /// Builds new sorted dictionaries holding the same entries, and copies Key so that items
        /// added to the clone continue the same numbering.
        /// </summary>
        public OutboxItems Clone()
        {
            lock (this._lockObject)
            {
                OutboxItems items = new OutboxItems();
                {
                    items.Key = Key;
                    items.StampRequests = new SortedDictionary<int, AddStampRequestFURLE>(StampRequests);
                    items.WorkTimeRequests = new SortedDictionary<int, SetWorkTimeRequestFURLE>(WorkTimeRequests);
                    items.AbsenceTimeRequests = new SortedDictionary<int, SetAbsenceTimeRequestFURLE>(AbsenceTimeRequests);
                    items.DeleteTimeRequests = new SortedDictionary<int, DeleteTimeRequestFURLE>(DeleteTimeRequests);
                }
                return items;
            }
        }

        /// <summary>
        /// Callers hold _lockObject; the method is called only from inside PopNextOutboxItem's
        /// lock.
        /// </summary>
        private void ResetKeyIfQueueIsEmpty()
        {
            if (Count == 0)
            {
                this.Key = 0;
            }
        }
    }
}
