/*
 * Keeps a queue of pending stamp, work-time, absence-time and delete-time requests and sends them
 * to the backend one at a time. AddOutboxItem queues an item, marks its order as having an outbox
 * item and starts ProcessOutbox. App launch and return to the foreground reload the queue from
 * disk and process it. Going to the background writes it to disk, and a message saying the
 * connection is back also starts processing. ProcessOutbox runs only when online, with a
 * compatible app version, a logged-in user and no run already active, and it saves the queue to
 * disk after each item.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using QuasaDex.MvvmCross.Core;
using QuasaDex.Network.Core.Reachability;


namespace Solrevel.Core
{
    public class OutboxService : IOutboxService
    {
        /// <summary>
        /// Raised with null event args after an add and after each processed item.
        /// </summary>
        public event EventHandler OutboxChanged;

        private readonly IApplicationLifecycleMessageHandler _applicationLifecycleMessageHandler;
        private readonly IAppVersionCompatibilityService _appVersionCompatibilityService;
        private readonly IFileService _fileService;
        private readonly IBackendService _backendService;
        private readonly INMReachabilityService _reachabilityService;
        private readonly ICompanyDataService _companyDataService;
        private readonly IExceptionReportingService _alertService;
        private readonly ILoginDataService _loginDataService;

        private MvxSubscriptionToken _internetConnectionChangedSubscriptionToken;
        /// <summary>
        /// Prevents a second ProcessOutbox run from looping while one is active, since lifecycle,
        /// connectivity and AddOutboxItem can each start one.
        /// </summary>
        private bool _isProcessingOutbox;
        /// <summary>
        /// Set when an item was put back during the current run. It ends the loop so that item is
        /// not retried straight away in the same run.
        /// </summary>
        private bool _hasOutboxItemToRetryLater;

        /// <summary>
        /// Replaced rather than cleared by ResetData and by reloads from disk.
        /// </summary>
        private OutboxItems _outboxItems;

        public OutboxService(
            IApplicationLifecycleMessageHandler applicationLifecycleMessageHandler,
            IAppVersionCompatibilityService appVersionCompatibilityService,
            IFileService fileService,
            IBackendService backendService,
            INMReachabilityService reachabilityService,
            ICompanyDataService companyDataService,
            IExceptionReportingService alertService,
            ILoginDataService loginDataService)
        {
            _applicationLifecycleMessageHandler = applicationLifecycleMessageHandler;
            _appVersionCompatibilityService = appVersionCompatibilityService;
            _fileService = fileService;
            _backendService = backendService;
            _reachabilityService = reachabilityService;
            _companyDataService = companyDataService;
            _alertService = alertService;
            _loginDataService = loginDataService;
            _outboxItems = new OutboxItems();

            // Subscriptions are made in the constructor, so lifecycle and connectivity messages
            // reach this instance from the moment it exists.
            SetupMessageSubscriptions();
        }

        public async Task AddOutboxItem(IOutboxItem item)
        {
            Mvx.Trace("AddOutboxItem({0}); OrderId: {1}, OrderDate: {2}", item, item.OrderId, item.OrderDayDateTime);

            _outboxItems.AddOutboxItem(item);
            // Flags the order before processing. ProcessNextOutboxItem clears the flag once no
            // queued item for that order remains. GetOrderById must find the order, or this line
            // throws after the item is already queued.
            _companyDataService.GetOrderById(item.OrderId, item.OrderDayDateTime).HasRelatedItemInOutbox = true;

            RaiseOutboxChanged();

            try
            {
                Mvx.Trace("Processing outbox");
                await ProcessOutbox();
                Mvx.Trace("Processed outbox successfully. Number of items left: {0}", NumberOfItemsInOutbox());
            }
            catch (Exception exception)
            {
                Mvx.Trace("Exception occurred while processing outbox. Number of items left: {0} Exception: {1}",
                    NumberOfItemsInOutbox(), exception);

                // Rethrown because callers await this Task. The item stays queued for a later run.
                throw;
            }

        }

        public bool HasItemsInOutbox()
        {
            return _outboxItems.Count > 0;
        }

        public int NumberOfItemsInOutbox()
        {
            return _outboxItems.Count;
        }

        public bool ContainsItemForOrder(Order order)
        {
            return _outboxItems.ContainsItemForOrder(order);
        }

        public void ResetData()
        {
            // Only the in-memory queue is replaced; nothing is written to disk here.
            _outboxItems = new OutboxItems();
        }

        private void HandleApplicationDidFinishLaunchingMessage(NMAppFinishedLaunchingMessage message)
        {
            ReloadOutboxItemsAndProcessOutbox();
        }

        private void HandleApplicationWillEnterForegroundMessage(NMAppWillEnterForegroundMessage message)
        {
            ReloadOutboxItemsAndProcessOutbox();
        }

        private void HandleApplicationDidEnterBackgroundMessage(NMAppDidEnterBackgroundMessage message)
        {
            Mvx.Trace("OutboxService.HandleApplicationDidEnterBackgroundMessage with number of items in outbox: {0}",
                NumberOfItemsInOutbox());

            try
            {
                // Saves the queue when the app goes to the background. A write failure is rethrown
                // to whoever invoked the lifecycle action.
                WriteOutboxItemsToDisk(_outboxItems);
                Mvx.Trace("Successfully wrote outbox items to disk");
            }
            catch (Exception exception)
            {
                Mvx.Trace("Exception occurred while writing outbox items to disk. Number of items left: {0} Exception: {1}",
                    NumberOfItemsInOutbox(), exception);

                throw;
            }

        }

        /// <summary>
        /// async void, so exceptions cannot reach a caller and are shown as alerts instead. Only a
        /// connected message starts processing; disconnects are ignored.
        /// </summary>
        private async void HandleInternetConnectionChanged(NMInternetConnectionAvailabilityChangedMessage message)
        {
            Mvx.Trace("OutboxService.HandleInternetConnectionChanged");

            try
            {
                if (message.IsConnected)
                {
                    Mvx.Trace("Processing outbox since we're online. Number of items in outbox: {0}", NumberOfItemsInOutbox());
                    await ProcessOutbox();
                    Mvx.Trace("Processed outbox successfully. Number of items left: {0}", NumberOfItemsInOutbox());
                }

            }
            catch (Exception exception)
            {
                Mvx.Trace("Exception occurred while processing outbox. Number of items left: {0} Exception: {1}",
                    NumberOfItemsInOutbox(), exception);

                _alertService.ShowExceptionAlert(exception, false); // an async void handler must not rethrow
            }

        }

        private void SetupMessageSubscriptions()
        {
            _applicationLifecycleMessageHandler.SetFinishedLaunchingAction(HandleApplicationDidFinishLaunchingMessage);
            _applicationLifecycleMessageHandler.SetWillEnterForegroundAction(HandleApplicationWillEnterForegroundMessage);
            _applicationLifecycleMessageHandler.SetDidEnterBackgroundAction(HandleApplicationDidEnterBackgroundMessage);
            _applicationLifecycleMessageHandler.SubscribeToApplicationLifecycleMessages();

            var messenger = Mvx.Resolve<IMvxMessenger>();
            _internetConnectionChangedSubscriptionToken =
                messenger.Subscribe<NMInternetConnectionAvailabilityChangedMessage>(HandleInternetConnectionChanged);
        }

        /// <summary>
        /// The caller's member name and line are filled in automatically and only used for the
        /// trace.
        /// </summary>
        private async void ReloadOutboxItemsAndProcessOutbox([CallerMemberName]string memberName = "",
            [CallerLineNumber]int memberLine = 0)
        {
            Mvx.Trace("ReloadOutboxItemsAndProcessOutbox called from {0}:{1}", memberName, memberLine);

            // Replaces the in-memory queue with the disk copy, discarding whatever existed only in
            // memory. A null read becomes an empty queue.
            _outboxItems = ReadOutboxItemsFromDisk();
            Mvx.Trace("Number of outbox items after reload: {0}", NumberOfItemsInOutbox());

            try
            {
                Mvx.Trace("Processing outbox");
                await ProcessOutbox();
                Mvx.Trace("Processed outbox successfully. Number of items left: {0}", NumberOfItemsInOutbox());
            }
            catch (Exception exception)
            {
                Mvx.Trace("Exception occurred while processing outbox. Number of items left: {0} Exception: {1}",
                    NumberOfItemsInOutbox(), exception);

                _alertService.ShowExceptionAlert(exception, false); // an async void handler must not rethrow
            }

        }

        public async Task ProcessOutbox()
        {
            Mvx.Trace("Checking whether we can process the outbox");

            bool isInternetAvailable = await _reachabilityService.IsInternetConnectionAvailableAsync();

            // The connectivity check is awaited before the flag is tested. When any condition
            // fails, the else branch only saves the queue.
            if (isInternetAvailable && _appVersionCompatibilityService.IsAppVersionCompatibleWithBackend && _loginDataService.IsUserLoggedIn && !_isProcessingOutbox)
            {
                Mvx.Trace("Will loop over outbox items. Number of items: {0}", NumberOfItemsInOutbox());
                // Set before the loop's first await, so a call arriving during the run takes the
                // else branch and only saves.
                _isProcessingOutbox = true;
                _hasOutboxItemToRetryLater = false;

                // Ends when the queue is empty or an item was put back. Other failures are alerted
                // and the loop goes on to the next item. The failed item was already popped and is
                // put back only on the re-queue path in ProcessNextOutboxItem.
                while (_outboxItems.Count > 0 && !_hasOutboxItemToRetryLater)
                {
                    try
                    {
                        Mvx.Trace("Starting to process next outbox item");
                        await ProcessNextOutboxItem();
                        Mvx.Trace("Successfully processed outbox item");
                    }
                    catch (IncompatibleAppVersionException exception)
                    {
                        _appVersionCompatibilityService.LockIncompatibleAppVersionAndShowIncompatibleAppVersionViewModel(exception.CurrentVersion, exception.AppVersion);
                        // Leaves the loop. The item was already put back in ProcessNextOutboxItem,
                        // and the finally block still saves the queue.
                        break;
                    }
                    catch (BackendException exception)
                    {
                        Mvx.Trace("BackendException while processing outbox item: {0}", exception);
                        _alertService.ShowBackendExceptionAlert(exception,false);
                    }
                    catch (GetOrdersUnsuccessfulException exception)
                    {
                        Mvx.Trace("GetOrdersUnsuccessfulException while processing outbox item: {0}", exception);
                        _alertService.ShowGetOrdersResultOnTimeEditingUnsuccessfulExceptionAlert(exception, false);
                    }
                    catch (Exception exception)
                    {
                        Mvx.Trace("Unexpected Exception while processing outbox item: {0}", exception);
                        _alertService.ShowExceptionAlert(exception, false);
                    }
                    finally
                    {
                        // Runs after every item, whether it succeeded, failed or ended the loop.
                        Mvx.Trace("Saving outbox items to disk. Number of items: {0}", NumberOfItemsInOutbox());

                        try
                        {
                            WriteOutboxItemsToDisk(_outboxItems);
                            Mvx.Trace("Successfully wrote outbox items to disk");
                        }
                        catch (Exception exception)
                        {
                            Mvx.Trace("Exception occurred while writing outbox items to disk. Number of items left: {0} Exception: {1}",
                                NumberOfItemsInOutbox(), exception);

                            // Cleared before rethrowing so a failed write does not block every
                            // later run.
                            _isProcessingOutbox = false;
                            throw;
                        }

                    }
                }

                // Reached when the loop ends normally or through the break above.
                _isProcessingOutbox = false;

            }
            else
            {
                Mvx.Trace("Cannot process further entries. Internet available? {0} Version compatible? {1} User logged in? {2} Is Processing Outbox? {3}",
                    isInternetAvailable, _appVersionCompatibilityService.IsAppVersionCompatibleWithBackend,
                    _loginDataService.IsUserLoggedIn, _isProcessingOutbox);

                try
                {
                    // Even when processing is skipped, the current queue is saved.
                    WriteOutboxItemsToDisk(_outboxItems);
                    Mvx.Trace("Successfully wrote outbox items to disk");
                }
                catch (Exception exception)
                {
                    Mvx.Trace("Exception occurred while writing outbox items to disk. Number of items left: {0} Exception: {1}",
                        NumberOfItemsInOutbox(), exception);

                    throw;
                }
            }
        }

        private async Task ProcessNextOutboxItem()
        {
            // Popped before the request. The item goes back into the queue only on the re-queue
            // path below.
            IOutboxItem nextItem = _outboxItems.PopNextOutboxItem();

            if (nextItem == null)
            {
                return; // no need to process anything
            }

            Mvx.Trace("Processing outbox item: {0}, OrderId: {1}, OrderDate: {2}", nextItem, nextItem.OrderId, nextItem.OrderDayDateTime);
            
            IncompatibleAppVersionException incompatibleAppVersionException = null;
            GetOrdersResultJSON result = null;

            try
            {
                // Matches exact runtime types, so a subclass of these request types takes the
                // unexpected branch and is neither sent nor put back.
                if (nextItem.GetType() == typeof(AddStampRequestFURLE))
                {
                    result = await _backendService.AddStamp((AddStampRequestFURLE)nextItem);
                }
                else if (nextItem.GetType() == typeof(SetWorkTimeRequestFURLE))
                {
                    result = await _backendService.SetWorkTime((SetWorkTimeRequestFURLE)nextItem);
                }
                else if (nextItem.GetType() == typeof(SetAbsenceTimeRequestFURLE))
                {
                    result = await _backendService.SetAbsenceTime((SetAbsenceTimeRequestFURLE)nextItem);
                }
                else if (nextItem.GetType() == typeof(DeleteTimeRequestFURLE))
                {
                    result = await _backendService.DeleteTime((DeleteTimeRequestFURLE)nextItem);
                }
                else
                {
                    Mvx.Error("Unexpected outbox item type: {0}", nextItem.GetType());
                    return;
                }
            }
            catch(IncompatibleAppVersionException exception)
            {
                // Kept instead of rethrown, so the item is put back and OutboxChanged is raised
                // before the exception leaves the method.
                incompatibleAppVersionException = exception;
            }
            catch(System.Net.Http.HttpRequestException exception)
            {
                // No reply from the backend: the item is kept (see below)
                Mvx.Trace("No reply from backend on outbox item request: {0}", exception);
            }

            Mvx.Trace("Result received from backend on outbox item request: {0}", result);

            // The re-queue path is taken on a version mismatch or when no result arrived, meaning
            // an HttpRequestException or a call that returned null.
            if (incompatibleAppVersionException == null && result != null)
            {
                Mvx.Trace("Result indicates success: {0}", result.HasSuccessStatus);

                if (result.HasSuccessStatus)
                {
                    // Applies the orders carried in the result. The order's flag is cleared only
                    // if no other queued item still refers to that order.
                    _companyDataService.UpdateOrders(result);

                    Order order = _companyDataService.GetOrderById(nextItem.OrderId, nextItem.OrderDayDateTime);
                    if (!_outboxItems.ContainsItemForOrder(order))
                    {
                        order.HasRelatedItemInOutbox = false;
                    }
                }
                else
                {
                    // On an unsuccessful status the orders are fetched again and the item is not
                    // put back. The exception thrown below reports the status.
                    await _companyDataService.UpdateOrders();
                }

            }
            else
            {
                //  Re-append outbox item to deferredQueue (i.e., try again later)
                Mvx.Trace("Re-appending outbox item to queue");
                // Goes back into the queue through AddOutboxItem. The flag set next stops the
                // current ProcessOutbox loop.
                _outboxItems.AddOutboxItem(nextItem);
                _hasOutboxItemToRetryLater = true;
            }

            RaiseOutboxChanged();

            // Thrown after OutboxChanged so listeners see the updated queue first. ProcessOutbox
            // catches it and shows the matching alert.
            if (result != null && !result.HasSuccessStatus)
            {
                throw new GetOrdersUnsuccessfulException(result);
            }

            if (incompatibleAppVersionException != null)
            {
                throw incompatibleAppVersionException;
            }
        }

        protected virtual void RaiseOutboxChanged()
        {
            // With no subscribers nothing is raised.
            if (OutboxChanged != null)
            {
                OutboxChanged(this, null);
            }
        }

        private OutboxItems ReadOutboxItemsFromDisk()
        {
            OutboxItems outboxItems = _fileService.ReadOutboxItems();

            // A null read becomes an empty queue, so callers never receive null.
            if (outboxItems == null)
            {
                outboxItems = new OutboxItems();
            }

            return outboxItems;
        }

        private void WriteOutboxItemsToDisk(OutboxItems outboxItems)
        {
            OutboxItems clone = outboxItems.Clone();

            _fileService.WriteOutboxItems(clone);
        }
    }
}
