/*
 * Holds the current orders result in memory and keeps it in step with the backend, the locally
 * saved orders file and the app lifecycle. UpdateOrders() fetches from the backend when online,
 * saving the response and a last-update stamp on success, or reads the saved file when offline.
 * Any result then goes through UpdateOrders(result), which sorts and filters it, refreshes
 * tracking orders, fills in per-order data, notifies the time tracking service and raises
 * OrdersChanged. Lifecycle handlers reload the file on launch and foreground and write it on
 * entering background. Queries and tracking toggles all work on the shared _ordersResult field.
 */
using Solrevel.Core;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.MvvmCross.Core;
using QuasaDex.Network.Core.Reachability;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Solrevel.Core
{
    public class CompanyDataService : ICompanyDataService
    {
        /// <summary>
        /// Preferences key holding the UTC time of the last successful backend fetch in round-trip
        /// ("o") format; ResetData blanks it and GetLastUpdate parses it.
        /// </summary>
        private const string LastUpdateKey = "LastUpdateKey";

        private readonly IApplicationLifecycleMessageHandler _applicationLifecycleMessageHandler;
        private readonly IAppVersionCompatibilityService _appVersionCompatibilityService;
        private readonly INMReachabilityService _reachabilityService;
        private readonly IBackendService _backendService;
        private readonly IFileService _fileService;
        private readonly ILoginDataService _loginDataService;
        private readonly ICompanyColorService _companyColorService;
        private readonly IOptionalUpdateVersionCheckService _optionalUpdateVersionCheckService;
        private readonly IExceptionReportingService _alertService;
        private readonly IMvxMessenger _messenger;
        private readonly INMUserPreferencesService _userPreferencesService;
        /// <summary>
        /// The one shared orders result that every query and toggle reads or mutates. It starts as
        /// a freshly constructed result rather than null, so readers see its defaults before the
        /// first load.
        /// </summary>
        private GetOrdersResultJSON _ordersResult;

        /// <summary>
        /// Raised with null event args after each applied update, once orders have been
        /// complemented and the time tracking service has been told.
        /// </summary>
        public event EventHandler OrdersChanged;

        public CompanyDataService(
            IApplicationLifecycleMessageHandler applicationLifecycleMessageHandler,
            IAppVersionCompatibilityService appVersionCompatibilityService,
            INMReachabilityService reachabilityService,
            IBackendService backendService,
            IFileService fileService,
            ILoginDataService loginDataService,
            ICompanyColorService companyColorService,
            IOptionalUpdateVersionCheckService optionalUpdateVersionCheckService,
            IExceptionReportingService alertService,
            IMvxMessenger messenger,
            INMUserPreferencesService userPreferencesService)
        {
            _applicationLifecycleMessageHandler = applicationLifecycleMessageHandler;
            _appVersionCompatibilityService = appVersionCompatibilityService;
            _reachabilityService = reachabilityService;
            _backendService = backendService;
            _fileService = fileService;
            _loginDataService = loginDataService;
            _companyColorService = companyColorService;
            _optionalUpdateVersionCheckService = optionalUpdateVersionCheckService;
            _alertService = alertService;
            _userPreferencesService = userPreferencesService;
            _messenger = messenger;
            _ordersResult = new GetOrdersResultJSON();

            // Wiring the lifecycle handlers here means that constructing the service is enough for
            // it to load on launch and foreground and to save on background.
            SetupMessageSubscriptions();
        }

        /// <summary>
        /// Does nothing while there is no session id. When online, fetch failures are reported
        /// without a popup (showAsAlert false) and leave the current orders in place. An
        /// incompatible app version goes to the compatibility service instead of an alert. When
        /// offline, read failures are only logged. Only a non-null result replaces the orders.
        /// </summary>
        public async Task UpdateOrders()
        {
            if (_loginDataService.SessionID != null)
            {
                GetOrdersResultJSON ordersResult = null;

                if (await _reachabilityService.IsInternetConnectionAvailableAsync())
                {
                    // Get orders from backend
                    try
                    {
                        ordersResult = await GetOrdersFromBackend();
                    }
                    catch (BackendException e)
                    {
                        _alertService.ShowBackendExceptionAlert(e, false);
                    }
                    catch (GetOrdersUnsuccessfulException e)
                    {
                        _alertService.ShowGetOrdersResultUnsuccessfulExceptionAlert(e, false);
                    }
                    catch (IncompatibleAppVersionException e)
                    {
                        // Hands both version values from the exception to the compatibility
                        // service, which locks the app rather than showing an alert.
                        _appVersionCompatibilityService.LockIncompatibleAppVersionAndShowIncompatibleAppVersionViewModel(
                            e.CurrentVersion,
                            e.AppVersion);
                    }
                    catch (Exception e)
                    {
                        _alertService.ShowExceptionAlert(e, false);
                    }
                }
                else
                {
                    // Use localy saved orders
                    try
                    {
                        // If nothing is read, ordersResult stays null and the orders already in
                        // memory are kept.
                        ordersResult = _fileService.ReadOrdersResponse();
                    }
                    catch (Exception e)
                    {
                        Mvx.Error("ERROR: UpdateOrders () failed to read localy saved orders with exception: " + e.Message);
                    }
                }

                // Null here means the fetch or read gave nothing, so the previous orders stay and
                // OrdersChanged is not raised.
                if (ordersResult != null)
                {
                    UpdateOrders(ordersResult);
                }
            }
        }

        /// <summary>
        /// Days are sorted ascending by Date. Within each day, only orders for which
        /// IsValidOrderForDate(day.Date) holds are kept, sorted by ClientName. For example, days
        /// dated the 3rd and then the 1st end up as the 1st and then the 3rd. New lists replace the
        /// old ones, so lists obtained earlier from GetDays or GetOrdersForDate no longer reflect
        /// the result.
        /// </summary>
        private static void SortAndFilterOrdersResult(GetOrdersResultJSON result)
        {
            result.Days = result.Days.OrderBy(day => day.Date).ToList();

            // Sort orders by ClientName, filtering out orders not valid for the day
            foreach (Day day in result.Days)
            {
                day.Orders = day.Orders.Where(order => order.IsValidOrderForDate(day.Date)).OrderBy(order => order.ClientName)
                    .ToList();
            }
        }

        /// <summary>
        /// Only orders with IsTracking set are touched. For each, the work duration is recomputed
        /// first, then the current tracking time span, so loaded values are recalculated rather
        /// than taken as stored.
        /// </summary>
        private static void UpdateWorkDurationForTrackingOrders(GetOrdersResultJSON result)
        {
            foreach (Day day in result.Days)
            {
                foreach (Order order in day.Orders)
                {
                    if (order.IsTracking)
                    {
                        order.UpdateWorkDuration();
                        order.UpdateCurrentTrackingTimeSpan();
                    }
                }
            }
        }

        /// <summary>
        /// Every new result passes through here, whether it comes from the backend, the file or a
        /// caller. Filtering runs before complementing, so only the orders that are kept get
        /// OrderDayDate, a color and an outbox flag. The time tracking service and OrdersChanged
        /// listeners see the result only after all of these steps.
        /// </summary>
        public void UpdateOrders(GetOrdersResultJSON ordersResult)
        {
            _ordersResult = ordersResult;
            SortAndFilterOrdersResult(_ordersResult);
            UpdateWorkDurationForTrackingOrders(_ordersResult);
            HandleUpdatedOrders();
        }

        public bool IsAbsenceTimeEditingAllowed => _ordersResult.AllowAbsenceEdit;

        /// <summary>
        /// Matching is on the calendar date: date.Date drops the time, so a query at 14:30 matches
        /// a day stored at midnight of that date. No match returns a new empty list and one match
        /// returns that day's own list. Several matches are logged as an error and the first is
        /// returned.
        /// </summary>
        public IList<Order> GetOrdersForDate(DateTime date)
        {
            List<Day> days = _ordersResult.Days.Where(day => day.Date.Equals(date.Date)).ToList();

            if (days.Count == 0)
            {
                return new List<Order>();
            }
            else if (days.Count == 1)
            {
                // This is the stored list itself, so changes made through it, such as
                // CanStartTracking, change the shared orders.
                return days.First().Orders;
            }
            else
            {
                Mvx.Error("ERROR: GetOrdersForDate (date=" + date + ") found ambiguous results, the order-data might be corrupt");
                return days.First().Orders;
            }
        }

        /// <summary>
        /// Returns the live list held by the current result, not a copy.
        /// </summary>
        public IList<Day> GetDays()
        {
            return _ordersResult.Days;
        }

        public IList<DateTime> GetDatesOfDays()
        {
            return _ordersResult.Days.Select(day => day.Date).ToList();
        }

        public IList<AbsenceType> GetAbscenceTypes()
        {
            return _ordersResult.AbsenceTypes;
        }

        /// <summary>
        /// Searches only the given date's orders. It returns the first order with an equal OrderId,
        /// or null if there is none.
        /// </summary>
        public Order GetOrderById(string orderId, DateTime date)
        {
            // Inofficial description of demand to only have 1 Order per unique (OrderId, Date)
            return GetOrdersForDate(date).FirstOrDefault(order => order.OrderId.Equals(orderId));
        }

        /// <summary>
        /// Affects only orders on order.OrderDayDate. The order itself is recognised by OrderId and
        /// left unchanged. This relies on OrderDayDate having been set by ComplementOrderData.
        /// </summary>
        public void DisableTrackingForOrdersOnSameDay(Order order)
        {
            IList<Order> orders = GetOrdersForDate(order.OrderDayDate);

            foreach (Order otherOrder in orders)
            {
                if (otherOrder.OrderId != order.OrderId)
                {
                    otherOrder.CanStartTracking = false;
                }
            }
        }

        /// <summary>
        /// Covers every day. An order is skipped only if both OrderId and OrderDayDate match, so
        /// the same OrderId on another day is still disabled.
        /// </summary>
        public void DisableTrackingForAllOtherOrders(Order order)
        {
            foreach (Day day in _ordersResult.Days)
            {
                foreach (Order otherOrder in day.Orders)
                {
                    if (otherOrder.OrderId != order.OrderId || otherOrder.OrderDayDate != order.OrderDayDate)
                    {
                        otherOrder.CanStartTracking = false;
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of DisableTrackingForOrdersOnSameDay: the same date and OrderId matching,
        /// but it sets CanStartTracking back to true.
        /// </summary>
        public void EnableTrackingForOrdersOnSameDay(Order order)
        {
            IList<Order> orders = GetOrdersForDate(order.OrderDayDate);

            foreach (Order otherOrder in orders)
            {
                if (otherOrder.OrderId != order.OrderId)
                {
                    otherOrder.CanStartTracking = true;
                }
            }
        }

        /// <summary>
        /// Counterpart of DisableTrackingForAllOtherOrders, using the same id-and-date test to
        /// re-enable every other order.
        /// </summary>
        public void EnableTrackingForAllOtherOrders(Order order)
        {
            foreach (Day day in _ordersResult.Days)
            {
                foreach (Order otherOrder in day.Orders)
                {
                    if (otherOrder.OrderId != order.OrderId || otherOrder.OrderDayDate != order.OrderDayDate)
                    {
                        otherOrder.CanStartTracking = true;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the in-memory result, including CanStartTracking and other per-order changes made
        /// since loading, over the orders file.
        /// </summary>
        public void WriteDataToDisk()
        {
            _fileService.WriteOrdersResponse(_ordersResult);
        }

        /// <summary>
        /// Replaces the orders with an empty result and blanks the last-update stamp, so
        /// GetLastUpdate then returns a default DateTime. It neither raises OrdersChanged nor
        /// deletes the orders file.
        /// </summary>
        public void ResetData()
        {
            _ordersResult = new GetOrdersResultJSON();
            _userPreferencesService.PutString(LastUpdateKey, "");
        }

        /// <summary>
        /// On launch, the saved orders are applied without waiting for a backend fetch.
        /// </summary>
        private void HandleApplicationDidFinishLaunchingMessage(NMAppFinishedLaunchingMessage message)
        {
            ReadDataFromDisk();
        }

        /// <summary>
        /// On returning to the foreground, the saved file is reapplied over what is in memory.
        /// </summary>
        private void HandleApplicationWillEnterForegroundMessage(NMAppWillEnterForegroundMessage message)
        {
            ReadDataFromDisk();
        }

        /// <summary>
        /// On entering the background, in-memory changes are saved so a later launch or foreground
        /// can restore them.
        /// </summary>
        private void HandleApplicationDidEnterBackgroundMessage(NMAppDidEnterBackgroundMessage message)
        {
            WriteDataToDisk();
        }

        /// <summary>
        /// All three handlers are registered with the lifecycle handler first, then its
        /// subscription to lifecycle messages is started.
        /// </summary>
        private void SetupMessageSubscriptions()
        {
            _applicationLifecycleMessageHandler.SetFinishedLaunchingAction(HandleApplicationDidFinishLaunchingMessage);
            _applicationLifecycleMessageHandler.SetWillEnterForegroundAction(HandleApplicationWillEnterForegroundMessage);
            _applicationLifecycleMessageHandler.SetDidEnterBackgroundAction(HandleApplicationDidEnterBackgroundMessage);
            _applicationLifecycleMessageHandler.SubscribeToApplicationLifecycleMessages();
        }

        /// <summary>
        /// On a success status, the raw backend response is written to the file before any sorting
        /// or filtering. The server version is passed on for the optional-update check, and the
        /// current UTC time is stored in round-trip format. Any other status throws
        /// GetOrdersUnsuccessfulException, which UpdateOrders() catches and reports.
        /// </summary>
        private async Task<GetOrdersResultJSON> GetOrdersFromBackend()
        {
            GetOrdersResultJSON ordersResult = await _backendService.GetOrders();

            if (ordersResult.HasSuccessStatus)
            {
                // Write the result to file
                _fileService.WriteOrdersResponse(ordersResult);

                _optionalUpdateVersionCheckService.AvailableVersion = ordersResult.ServerVersion;

                _userPreferencesService.PutString(LastUpdateKey, DateTime.UtcNow.ToString("o"));

                return ordersResult;
            }
            else
            {
                throw new GetOrdersUnsuccessfulException(ordersResult);
            }
        }

        /// <summary>
        /// Runs after sorting and refreshing, and complements the orders before the time tracking
        /// service (resolved through Mvx at call time) and the OrdersChanged listeners see them.
        /// </summary>
        private void HandleUpdatedOrders()
        {
            // Complement Days > Orders data members
            ComplementOrderData();

            // Notify the time tracking service
            Mvx.Resolve<ITimeTrackingService>().UpdateForNewOrders();

            RaiseOrdersChanged();
        }

        /// <summary>
        /// For each kept order, this copies its day's Date into OrderDayDate, asks the color
        /// service for the company color, and records whether the outbox service holds an item for
        /// it.
        /// </summary>
        private void ComplementOrderData()
        {
            IOutboxService outboxService = Mvx.Resolve<IOutboxService>();

            foreach (Day day in _ordersResult.Days)
            {
                foreach (Order order in day.Orders)
                {
                    order.OrderDayDate = day.Date;
                    order.OrderColor = _companyColorService.GetOrGenerateColorForCompany(order);
                    order.HasRelatedItemInOutbox = outboxService.ContainsItemForOrder(order);
                }
            }
        }

        /// <summary>
        /// Unlike UpdateOrders(), this needs no session or connection check and reports no errors;
        /// a null read keeps the current orders.
        /// </summary>
        private void ReadDataFromDisk()
        {
            GetOrdersResultJSON ordersResult = _fileService.ReadOrdersResponse();
            if (ordersResult != null)
            {
                UpdateOrders(ordersResult);
            }
        }

        private void PostOrdersUpdatedMessage()
        {
            _messenger.Publish(new CompanyDataServiceOrdersUpdatedMessage(this));
        }

        /// <summary>
        /// Protected and virtual, so subclasses can change how the event is raised. Listeners
        /// receive this service as sender and null args.
        /// </summary>
        protected virtual void RaiseOrdersChanged()
        {
            OrdersChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Returns default(DateTime) when nothing is stored. RoundtripKind keeps the stored UTC
        /// kind, so a value written from DateTime.UtcNow is parsed back with Kind Utc.
        /// </summary>
        public DateTime GetLastUpdate()
        {
            string lastUpdateString = _userPreferencesService.GetString(LastUpdateKey);

            if (string.IsNullOrEmpty(lastUpdateString))
            {
                return new DateTime();
            }

            return DateTime.Parse(lastUpdateString, null, System.Globalization.DateTimeStyles.RoundtripKind);
        }
    }
}
