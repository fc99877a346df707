/*
 * Tracks one order at a time, queuing start and stop stamps in the outbox and running a one-second
 * timer that refreshes the tracked order's durations. Start and stop first pass timing guards that
 * reject a stamp too close to the previous one, then turn tracking off or on for the other orders
 * through the company data service. The tracked order is held in _orderItem. It is written to disk
 * when the app enters the background, and after changes when no internet connection is reported.
 * On launch and foreground it is read back and reconciled with the current order list.
 * _orderUpdateTimerSubscriptionToken prevents a second timer from starting.
 */
using System;
using MvvmCross.Platform;
using QuasaDex.MvvmCross.Core;
using QuasaDex.Network.Core.Reachability;
using QuasaDex.Resources.Core;

namespace Solrevel.Core
{
	public class TimeTrackingService : ITimeTrackingService
	{

		#region Constants

		/// <summary>
		/// Guard thresholds: a start after a start, or a stop after a stop, needs five minutes. A
		/// start after a stop, or a stop after a start, needs two minutes when break duration is
		/// editable and one minute otherwise.
		/// </summary>
		static readonly TimeSpan OneMinute = new TimeSpan(0, 1, 0);
		static readonly TimeSpan TwoMinutes = new TimeSpan(0, 2, 0);
		static readonly TimeSpan FiveMinutes = new TimeSpan(0, 5, 0);

		#endregion


		#region Dependencies

		readonly IApplicationLifecycleMessageHandler _applicationLifecycleMessageHandler;
		readonly IFileService _fileService;
		readonly ICompanyDataService _companyDataService;
		readonly ICurrentTimeService _currentTimeService;
		readonly IOutboxService _outboxService;
		readonly INMReachabilityService _reachabilityService;
		readonly INMTimerService _timerService;

		#endregion


		#region Fields

		/// <summary>
		/// The order being tracked, or null when nothing is tracked; the guards compare it with ==
		/// against the order passed in.
		/// </summary>
		protected Order _orderItem;
		/// <summary>
		/// Token returned by the timer service; null means no update timer is running.
		/// </summary>
		protected object _orderUpdateTimerSubscriptionToken;

		#endregion


		#region Initialization

		public TimeTrackingService(IApplicationLifecycleMessageHandler applicationLifecycleMessageHandler, IFileService fileService, ICompanyDataService companyDataService,
														 ICurrentTimeService currentTimeService, IOutboxService outboxService, INMReachabilityService reachabilityService, INMTimerService timerService)
		{
			_applicationLifecycleMessageHandler = applicationLifecycleMessageHandler;
			_fileService = fileService;
			_companyDataService = companyDataService;
			_currentTimeService = currentTimeService;
			_outboxService = outboxService;
			_reachabilityService = reachabilityService;
			_timerService = timerService;
			// Registering here makes the launch, foreground and background handlers active as soon
			// as the service is constructed.
			SetupMessageSubscriptions();
		}

		#endregion


		#region ITimeTrackingService implementation

		/// <summary>
		/// The guard runs before any state changes, so a rejected start leaves _orderItem and the
		/// outbox untouched. Calling this again for the already tracked order, at least five
		/// minutes after its start, passes the guard and queues another start stamp.
		/// </summary>
		public void StartTimeTrackingForOrder(Order order)
		{
			ThrowIfTrackingCanNotStartForOrder(order);

			_orderItem = order;

			_companyDataService.DisableTrackingForAllOtherOrders(_orderItem);
			var startStampTimestamp = _orderItem.StartTracking();

			// true marks a start stamp; the stamp is queued as an outbox request rather than sent
			// here.
			PutStampIntoOutbox(_orderItem, startStampTimestamp, true);

			// Not awaited: the disk write happens once the reachability check completes, which can
			// be after this method has returned.
			WriteDataToDiskIfOffline();

			StartUpdatingOrderPeriodicallyWhileTracking();
		}

		/// <summary>
		/// The guard throws when a different order is tracked, so the else branch is reached only
		/// when nothing is tracked; it then queues just a stop stamp at the current UTC time and
		/// changes no state.
		/// </summary>
		public void StopTimeTracking(Order order)
		{
			ThrowIfTrackingCanNotStopForOrder(order);
			if (_orderItem != null && (_orderItem == order))
			{
				StopUpdatingOrderPeriodically();

				_companyDataService.EnableTrackingForAllOtherOrders(_orderItem);
				var stopStampTimestamp = _orderItem.StopTracking();
				PutStampIntoOutbox(_orderItem, stopStampTimestamp, false);

				// Cleared before the offline write, so the write that follows stores no tracking
				// item.
				_orderItem = null;

				WriteDataToDiskIfOffline();
			}
			else
			{
				PutStampIntoOutbox(order, _currentTimeService.UtcNow, false);
			}
		}

		/// <summary>
		/// Looks up the tracked order by id and day date in the freshly loaded order list. If a
		/// different instance is found, intervals missing from it are copied over, it becomes
		/// _orderItem, and the old instance is stopped. If the same instance is returned, or
		/// nothing is tracked, nothing happens. If no order is found, an alert is shown and
		/// _orderItem is kept.
		/// </summary>
		public void UpdateForNewOrders()
		{
			if (_orderItem == null)
			{
				return;
			}
			var trackingOrder = _orderItem;
			var newOrder = _companyDataService.GetOrderById(trackingOrder.OrderId, trackingOrder.OrderDayDate);
			if (newOrder != null)
			{
				if (newOrder != trackingOrder)
				{
					foreach (var workInterval in trackingOrder.WorkIntervals)
					{
						Mvx.TaggedTrace("STAMPS", "Tracking order interval: {0}", workInterval);
					}

					foreach (var newWorkInterval in newOrder.WorkIntervals)
					{
						Mvx.TaggedTrace("STAMPS", "Updated order interval: {0}", newWorkInterval);
					}


					// Copies into newOrder only the intervals whose start time it lacks;
					// newOrder's own intervals stay as they are.
					OrderUtils.MergeWorkIntervals(trackingOrder, newOrder);


					ReplaceOrderItemWithOrder(newOrder);

					// The timestamp returned here is discarded, so no stop stamp is queued for the
					// replaced instance.
					trackingOrder.StopTracking();

					_companyDataService.DisableTrackingForAllOtherOrders(trackingOrder);
				}
			}
			else
			{
				Mvx.Resolve<IExceptionReportingService>().ShowExceptionAlert(new Exception("Currently tracking order not found in updated list of orders received from backend"));
			}
		}

		/// <summary>
		/// Forgets the tracked order without queuing stamps or writing to disk.
		/// </summary>
		public void ResetData()
		{
			StopUpdatingOrderPeriodically();
			_orderItem = null;
		}

		#endregion


		#region Private methods

		void HandleApplicationDidFinishLaunchingMessage(NMAppFinishedLaunchingMessage message)
		{
			InitializeCurrentlyTrackingOrderFromDisk();
		}

		void HandleApplicationWillEnterForegroundMessage(NMAppWillEnterForegroundMessage message)
		{
			InitializeCurrentlyTrackingOrderFromDisk();
		}

		/// <summary>
		/// Writes unconditionally, even when _orderItem is null, so the next launch or foreground
		/// reads back the current state.
		/// </summary>
		void HandleApplicationDidEnterBackgroundMessage(NMAppDidEnterBackgroundMessage message)
		{
			WriteCurrentlyTrackingOrderToDisk(_orderItem);
			StopUpdatingOrderPeriodically();
		}

		void SetupMessageSubscriptions()
		{
			_applicationLifecycleMessageHandler.SetFinishedLaunchingAction(HandleApplicationDidFinishLaunchingMessage);
			_applicationLifecycleMessageHandler.SetWillEnterForegroundAction(HandleApplicationWillEnterForegroundMessage);
			_applicationLifecycleMessageHandler.SetDidEnterBackgroundAction(HandleApplicationDidEnterBackgroundMessage);
			_applicationLifecycleMessageHandler.SubscribeToApplicationLifecycleMessages();
		}

		/// <summary>
		/// Repeats every 1000 ms; the null check keeps a second timer from starting if tracking
		/// restarts.
		/// </summary>
		void StartUpdatingOrderPeriodicallyWhileTracking()
		{
			if (_orderUpdateTimerSubscriptionToken == null)
			{
				_orderUpdateTimerSubscriptionToken = _timerService.StartRepeatingTimerForCallback(1000, OnUpdateOrderTimerFired);
			}
		}

		void StopUpdatingOrderPeriodically()
		{
			if (_orderUpdateTimerSubscriptionToken != null)
			{
				_timerService.StopTimer(_orderUpdateTimerSubscriptionToken);

				_orderUpdateTimerSubscriptionToken = null;
			}
		}

		/// <summary>
		/// On each tick: a tracking order gets its durations refreshed, and an order marked
		/// TooMuchTimeTracked is dropped. In every other case the timer stops itself, including
		/// when no order is held.
		/// </summary>
		void OnUpdateOrderTimerFired()
		{
			if ((_orderItem != null) && _orderItem.IsTracking)
			{
				_orderItem.UpdateWorkDuration();
				_orderItem.UpdateCurrentTrackingTimeSpan();
			}
			else
			if ((_orderItem != null) && _orderItem.TrackingStatus == TrackingStatus.TooMuchTimeTracked)
			{
				StopTimeTrackingDueToTooMuchTimeTracked();
			}
			else
			{
				StopUpdatingOrderPeriodically();
			}
		}

		/// <summary>
		/// Unlike StopTimeTracking, this queues no stop stamp; it only re-enables the other orders,
		/// forgets the order and saves when offline.
		/// </summary>
		void StopTimeTrackingDueToTooMuchTimeTracked()
		{
			StopUpdatingOrderPeriodically();

			_companyDataService.EnableTrackingForAllOtherOrders(_orderItem);

			_orderItem = null;

			WriteDataToDiskIfOffline();
		}

		/// <summary>
		/// Example: if the tracked order started at 10:00, starting it again at 10:03 throws
		/// StartStartStampedTooEarly, because three minutes is less than five. If nothing is
		/// tracked and the latest interval ended at 10:00, a start at 10:01:30 throws when break
		/// duration is editable (under two minutes) and passes otherwise.
		/// </summary>
		void ThrowIfTrackingCanNotStartForOrder(Order order)
		{
			if (_orderItem != null)
			{
				if (_orderItem != order)
				{
					throw new InvalidAppStateException(string.Format("StartTimeTrackingForOrder() requested for order that is different from the currently tracking order. Tracking: {0}, {1}, {2}. Parameter: {3}, {4}, {5}", _orderItem.OrderDayDate, _orderItem.OrderId, _orderItem.GetHashCode(), order.OrderDayDate, order.OrderId, order.GetHashCode()));
				}
				else
				{
					var currentTimestamp = _currentTimeService.UtcNow;
					var currentTimestampSpan = order.GetCurrentlyTrackingWorkInterval();
					if (currentTimestamp - currentTimestampSpan.StartedDateTime < FiveMinutes)
					{
						throw new InvalidTimeTrackingStateException(InvalidTimeTrackingStateException.State.StartStartStampedTooEarly);
					}
				}
			}
			else if (order.GetLatestWorkInterval() != null)
			{
				var currentTimestamp = _currentTimeService.UtcNow;
				var latestTimestamp = order.GetLatestWorkInterval();
				if (order.CanEditBreakDuration)
				{
					if (currentTimestamp - latestTimestamp.EndedDateTime < TwoMinutes)
					{
						throw new InvalidTimeTrackingStateException(InvalidTimeTrackingStateException.State.StopStartBreakDurationEditEnabledStampedTooEarly);
					}
				}
				else
				if (currentTimestamp - latestTimestamp.EndedDateTime < OneMinute)
				{
					throw new InvalidTimeTrackingStateException(InvalidTimeTrackingStateException.State.StopStartBreakDurationEditDisabledStampedTooEarly);
				}
			}
		}

		/// <summary>
		/// With no tracked order, no check is made. Example: a tracked interval that started at
		/// 10:00 cannot be stopped at 10:01:30 when break duration is editable, but can be when it
		/// is not. A stop for a non-tracking order within five minutes of its latest interval's end
		/// throws StopStopStampedTooEarly.
		/// </summary>
		void ThrowIfTrackingCanNotStopForOrder(Order order)
		{
			if (_orderItem != null)
			{
				if (_orderItem != order)
				{
					throw new InvalidAppStateException(NMResources.GetString("stop_time_tracking_invalid_state_exception"));
				}
				else
				{
					var currentTimestamp = _currentTimeService.UtcNow;
					if (order.IsTracking)
					{
						var currentTimestampSpan = order.GetCurrentlyTrackingWorkInterval();
						if (order.CanEditBreakDuration)
						{
							if (currentTimestamp - currentTimestampSpan.StartedDateTime < TwoMinutes)
							{
								throw new InvalidTimeTrackingStateException(InvalidTimeTrackingStateException.State.StartStopBreakDurationEditEnabledStampedTooEarly);
							}
						}
						else
						if (currentTimestamp - currentTimestampSpan.StartedDateTime < OneMinute)
						{
							throw new InvalidTimeTrackingStateException(InvalidTimeTrackingStateException.State.StartStopBreakDurationEditDisabledStampedTooEarly);
						}
					}
					else if (currentTimestamp - order.GetLatestWorkInterval().EndedDateTime < FiveMinutes)
					{
						throw new InvalidTimeTrackingStateException(InvalidTimeTrackingStateException.State.StopStopStampedTooEarly);
					}
				}
			}
		}

		void PutStampIntoOutbox(Order order, DateTime timestamp, bool isStartedTime)
		{
			var addStampFurle = new AddStampRequestFURLE(order, isStartedTime, timestamp);
			_outboxService.AddOutboxItem(addStampFurle);
		}

		/// <summary>
		/// UpdateForNewOrders may replace _orderItem with a fresh instance, so the status check
		/// below reads the reconciled order.
		/// </summary>
		void InitializeCurrentlyTrackingOrderFromDisk()
		{
			_orderItem = ReadCurrentlyTrackingOrderFromDisk();
			UpdateForNewOrders();
			if (_orderItem != null)
			{
				if (_orderItem.TrackingStatus == TrackingStatus.TooMuchTimeTracked)
				{
					StopTimeTrackingDueToTooMuchTimeTracked();
				}
				else
				{
					StartUpdatingOrderPeriodicallyWhileTracking();
				}
			}
		}

		/// <summary>
		/// Durations are refreshed right after reading, so the order comes back with updated
		/// values.
		/// </summary>
		Order ReadCurrentlyTrackingOrderFromDisk()
		{
			var timeTrackingItem = _fileService.ReadTimeTrackingItem();
			if (timeTrackingItem != null)
			{
				timeTrackingItem.UpdateWorkDuration();
				timeTrackingItem.UpdateCurrentTrackingTimeSpan();
			}
			return timeTrackingItem;
		}

		void WriteCurrentlyTrackingOrderToDisk(Order order)
		{
			_fileService.WriteTimeTrackingItem(order);
		}

		/// <summary>
		/// Reads _orderItem after the await, so it writes whatever is tracked at that moment. The
		/// company data is written too, but only when no connection is reported.
		/// </summary>
		async void WriteDataToDiskIfOffline()
		{
			var internetConnectionAvailable = await _reachabilityService.IsInternetConnectionAvailableAsync();
			if (!internetConnectionAvailable)
			{
				WriteCurrentlyTrackingOrderToDisk(_orderItem);
				_companyDataService.WriteDataToDisk();
			}
		}

		/// <summary>
		/// Also starts the update timer if none is running, so a replaced order keeps getting
		/// ticks.
		/// </summary>
		void ReplaceOrderItemWithOrder(Order newOrderItem)
		{
			_orderItem = newOrderItem;
			_orderItem.UpdateWorkDuration();
			_orderItem.UpdateCurrentTrackingTimeSpan();

			WriteDataToDiskIfOffline();

			StartUpdatingOrderPeriodicallyWhileTracking();
		}

		#endregion
	}
}
