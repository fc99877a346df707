/*
 * Saves and loads three items in the MvvmCross file store under fixed names: the orders response
 * as Json.NET JSON, the outbox items through DataContractSerializer, and a single time tracking
 * order as JSON. Every method catches and logs its own exceptions. Reads return null when the file
 * is missing or cannot be read or parsed, and writes only log on failure. All file access goes
 * through private helpers that lock on the file name.
 */
using MvvmCross.Platform;
using MvvmCross.Plugins.File;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Solrevel.Core
{
    public class FileService : IFileService
    {
        public const string OrdersFilename = "orders.json";
        public const string OutboxItemsFilename = "outboxitems.bin";
        public const string TimeTrackingItemFilename = "timetracking.json";

        private readonly IMvxFileStore _fileStore;

        public FileService(IMvxFileStore fileStore)
        {
            _fileStore = fileStore;
        }

        /// <summary>
        /// Serialization and writing are caught separately, so the log tells which step failed. The
        /// caller never sees an exception, and a failed write leaves the earlier file in place.
        /// </summary>
        public void WriteOrdersResponse(GetOrdersResultJSON ordersResponse)
        {
            try
            {
                string ordersResponseString = JsonConvert.SerializeObject(ordersResponse);

                try
                {
                    WriteFile(OrdersFilename, ordersResponseString);
                }
                catch (Exception e)
                {
                    Mvx.Error("ERROR: Failed to write ordersResponse to orders.json with exception: " + e.Message);
                }
            }
            catch (Exception e)
            {
                Mvx.Error("ERROR: Failed to serialize GetOrdersResponse-object with exception: " + e.Message);
            }
        }

        /// <summary>
        /// Returns null when the file does not exist (TryReadFile false), when reading throws, or
        /// when deserialization throws.
        /// </summary>
        public GetOrdersResultJSON ReadOrdersResponse()
        {
            GetOrdersResultJSON result = null;

            try
            {
                if (TryReadFile(OrdersFilename, out string ordersResponseString))
                {
                    try
                    {
                        result = JsonConvert.DeserializeObject<GetOrdersResultJSON>(ordersResponseString);
                    }
                    catch (Exception e)
                    {
                        Mvx.Error("ERROR: Failed to deserialize ordersResponseString, read from orders.json with exception: " + e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Mvx.Error("ERROR: Failed to read ordersResponse from orders.json with exception: " + e.Message);
            }

            return result;
        }

        /// <summary>
        /// One catch covers both serializing and writing, so a failure in either step is logged
        /// with the same message.
        /// </summary>
        public void WriteOutboxItems(OutboxItems outboxItems)
        {
            try
            {
                var serializer = new DataContractSerializer(typeof(OutboxItems));
                string outboxItemsString = serializer.WriteObjectToString(outboxItems);
                WriteFile(OutboxItemsFilename, outboxItemsString);
            }
            catch (Exception e)
            {
                Mvx.Error("ERROR: Failed to serialize OutboxItems-object and/or write it to file outboxitems.bin with exception: " + e.Message);
            }
        }

        /// <summary>
        /// Returns null if the file is missing or if reading or deserializing fails, since result
        /// is only assigned after a successful read and cast.
        /// </summary>
        public OutboxItems ReadOutboxItems()
        {
            OutboxItems result = null;
            try
            {
                string outboxItemsString = "";
                bool gotOutboxItems = TryReadFile(OutboxItemsFilename, out outboxItemsString);
                if (gotOutboxItems)
                {
                    var serializer = new DataContractSerializer(typeof(OutboxItems));
                    result = (OutboxItems) serializer.ReadObjectFromString(outboxItemsString);
                }
            }
            catch (Exception e)
            {
                Mvx.Error("ERROR: Failed to deserialize OutboxItems-object and/or read it from file outboxitems.bin with exception: " + e.Message);
            }

            return result;
        }

        /// <summary>
        /// Holds at most one tracking order: each write replaces the whole timetracking.json.
        /// </summary>
        public void WriteTimeTrackingItem(Order timeTrackingItem)
        {
            try
            {
                string timeTrackingString = JsonConvert.SerializeObject(timeTrackingItem);

                try
                {
                    WriteFile(TimeTrackingItemFilename, timeTrackingString);
                }
                catch (Exception e)
                {
                    Mvx.Error("ERROR: Failed to write timeTrackingItem (Order) to timetracking.json with exception: " + e.Message);
                }
            }
            catch (Exception e)
            {
                Mvx.Error("ERROR: Failed to serialize TimeTrackingItem-object and/or write it to file timetracking.json with exception: " + e.Message);
            }
        }

        /// <summary>
        /// Returns null when there is no file, or when reading or deserializing fails, mirroring
        /// ReadOrdersResponse.
        /// </summary>
        public Order ReadTimeTrackingItem()
        {
            Order result = null;

            try
            {
                bool didReadOrderString = TryReadFile(TimeTrackingItemFilename, out string timeTrackingString);
                if (didReadOrderString)
                {
                    try
                    {
                        result = JsonConvert.DeserializeObject<Order>(timeTrackingString);
                    }
                    catch (Exception e)
                    {
                        Mvx.Error("ERROR: Failed to deserialize timeTrackingItem (Order), read from timetracking.json with exception: " + e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Mvx.Error("ERROR: Failed to read timeTrackingItem (Order) from file timetracking.json with exception: " + e.Message);
            }

            return result;
        }

        /// <summary>
        /// Runs on the thread pool. Each delete has its own try, so a failure on one file does not
        /// stop the other two from being deleted.
        /// </summary>
        public Task DeleteLocalFiles()
        {
            return Task.Run(() =>
            {
                try
                {
                    DeleteFile(OrdersFilename);
                }
                catch (Exception e)
                {
                    Mvx.Error("ERROR: Failed to delete file orders.json with exception: " + e.Message);
                }

                try
                {
                    DeleteFile(OutboxItemsFilename);
                }
                catch (Exception e)
                {
                    Mvx.Error("ERROR: Failed to delete file outboxitems.bin with exception: " + e.Message);
                }

                try
                {
                    DeleteFile(TimeTrackingItemFilename);
                }
                catch (Exception e)
                {
                    Mvx.Error("ERROR: Failed to delete file timetracking.json with exception: " + e.Message);
                }
            });
        }

        /// <summary>
        /// The names passed in are const string literals, which are interned, so each call for the
        /// same file locks the same object. Reads, writes and deletes of one file are therefore
        /// serialized within the process, while different files do not block each other.
        /// </summary>
        private bool TryReadFile(string filePath, out string fileContents)
        {
            lock (filePath)
            {
                return _fileStore.TryReadTextFile(filePath, out fileContents);
            }
        }

        private void WriteFile(string filePath, string fileContents)
        {
            lock (filePath)
            {
                _fileStore.WriteFile(filePath, fileContents);
            }
        }

        /// <summary>
        /// Checking Exists first makes deleting a file that is not there a no-op.
        /// </summary>
        private void DeleteFile(string filePath)
        {
            lock (filePath)
            {
                if (_fileStore.Exists(filePath))
                {
                    _fileStore.DeleteFile(filePath);
                }
            }
        }
    }
}
