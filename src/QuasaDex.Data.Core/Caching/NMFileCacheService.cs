/*
 * Keeps files in a "cache" folder under the file store's root, naming each one by its key's hash
 * code plus the key's extension, and trims or clears that folder in the background. PutObject,
 * TryGetObject and TryRemoveObject each turn a key into a store-relative path through
 * GetFileUrlForKey and UrlToDocumentsRelativePath, which also create the folder and mark it to
 * skip backup. TrimAsync and ClearAsync share one task field guarded by a lock, so only one of
 * their jobs runs at a time: a trim asked for during a job joins that job, and a clear waits for
 * it and then runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Plugins.File;
using QuasaDex.Data.Core.FileSystem;
using QuasaDex.Misc.Core.Backup;

namespace QuasaDex.Data.Core.Caching
{
    public class NMFileCacheService : INMFileCacheService
    {
        // 20MB
        private const float DefaultMaxCacheSizeInMegabytes = 20;
        /// <summary>
        /// Folder name relative to the file store root; each cached file sits directly in it.
        /// </summary>
        private const string CacheDirectory = "cache";

        private IMvxFileStore _fileStore;
        private INMFileSystemService _fileHelperService;
        private INMBackupService _backupService;

        /// <summary>
        /// The trim or clear task now running, or null; read and written only under
        /// _currentFilesystemTaskLock, and set back to null by the task itself when its work ends.
        /// </summary>
        private Task _currentFilesystemTask;
        private object _currentFilesystemTaskLock = new object();

        public NMFileCacheService(IMvxFileStore fileStore, INMFileSystemService fileHelperService, INMBackupService backupService)
        {
            _fileStore = fileStore;
            _fileHelperService = fileHelperService;
            _backupService = backupService;

            // Default size
            MaxCacheSizeInMegabytes = DefaultMaxCacheSizeInMegabytes;
        }

        public float MaxCacheSizeInMegabytes { get; set; }
        /// <summary>
        /// Megabytes are binary here: the default 20 gives 20 * 1024 * 1024 = 20,971,520 bytes.
        /// </summary>
        private float MaxCacheSizeInBytes { get { return MaxCacheSizeInMegabytes * 1024 * 1024; } }

        #region API

        public string PutObject(string key, string originalFilePath)
        {
            var targetPath = UrlToDocumentsRelativePath(GetFileUrlForKey(key));

            // The third argument lets the move overwrite a cached file already there for the same
            // key; the path returned is relative to the store root, such as cache/<hash>.jpg.
            if (_fileStore.TryMove(originalFilePath, targetPath, true))
            {
                return targetPath;
            }
            else
            {
                // If we fail then just use the original filePath
                return originalFilePath;
            }
        }

        public bool TryGetObject(string key, out string filePath)
        {
            var fileUrl = GetFileUrlForKey(key);
            var path = UrlToDocumentsRelativePath(fileUrl);

            // Existence of the file is the only check, with no separate index, so a file deleted
            // by TrimAsync or ClearAsync simply stops being found.
            if (_fileStore.Exists(path))
            {
                filePath = path;
                return true;
            }
            else
            {
                filePath = null;
                return false;
            }
        }

        public bool TryRemoveObject(string key)
        {
            var fileUrl = GetFileUrlForKey(key);
            var path = UrlToDocumentsRelativePath(fileUrl);

            if (_fileStore.Exists(path))
            {
                _fileStore.DeleteFile(path);
                return true;
            }
            else
            {
                return false;
            }
        }        

        #endregion

        #region Key util

        /// <summary>
        /// Builds the absolute location for a key and, on every call, creates the cache folder and
        /// marks it to skip backup. The name uses key.GetHashCode(), so the key text itself is not
        /// kept and keys with equal hash codes and extensions share one file. For key
        /// "photo.v2.jpg" the extension comes from the last dot, giving cache/&lt;hash&gt;.jpg.
        /// </summary>
        private Uri GetFileUrlForKey(string key)
        {
            string relativeFilePath = CacheDirectory + "/" + key.GetHashCode();

            // Add file extension
            if (key.IndexOf(".") != -1)
            {
                var extension = key.Substring(key.LastIndexOf("."));
                relativeFilePath += extension;
            }

            var path = _fileStore.NativePath(relativeFilePath);
            var directoryName = System.IO.Path.GetDirectoryName(path);
            _fileStore.EnsureFolderExists(directoryName);

            // Make sure it's not backed up
            _backupService.SetSkipBackupAttribute(directoryName, true);

            return new Uri(path);
        }

        /// <summary>
        /// Unescapes the URI path so characters such as spaces match the native root again, then
        /// cuts off that root plus its trailing slash to leave a store-relative path.
        /// </summary>
        private string UrlToDocumentsRelativePath(Uri url)
        {
            var documentsPath = _fileStore.NativePath(string.Empty) + "/";            
            return Uri.UnescapeDataString(url.AbsolutePath).Replace(documentsPath, string.Empty);
        }

        #endregion

        #region Task enqueing

        public Task TrimAsync()
        {
            // If a trim or clear is already running, that task is handed back rather than starting
            // a second trim.
            lock (_currentFilesystemTaskLock)
            {
                if (_currentFilesystemTask != null)
                {
                    return _currentFilesystemTask;
                }
                else
                {
                    // The task's finally block takes this same lock, so it cannot reset the field
                    // before this assignment is done, even if the work ends at once.
                    _currentFilesystemTask = Task.Run(() =>
                        {
                            try
                            {
                                // Create a sortable structure
                                var pathsForDateTimeKeys = new Dictionary<string, string>();
                                long currentCacheSizeInBytes = 0;

                                if (_fileStore.FolderExists(CacheDirectory))
                                {
                                    foreach (var path in _fileStore.GetFilesIn(CacheDirectory))
                                    {
                                        var accessInfo = _fileHelperService.GetLastWriteTime(path);                                    
                                        // Keys are whole seconds since 1970 followed by the file
                                        // name; the name keeps keys distinct when files share a
                                        // timestamp, and the numeric prefix lets string order
                                        // follow write time.
                                        pathsForDateTimeKeys.Add(UnixTimestampFromDateTime(accessInfo) + System.IO.Path.GetFileName(path), path);

                                        // Total up size for later
                                        currentCacheSizeInBytes += _fileHelperService.GetFileSizeInBytes (path);
                                    }

                                    // Delete LRU entries if we're over the max
                                    if (currentCacheSizeInBytes > MaxCacheSizeInBytes)
                                    {                                                                                                           
                                        // Descending order lists the newest files first.
                                        var olderKeys = pathsForDateTimeKeys.Keys.OrderByDescending(p => p).ToList();

                                        // Keep the newest entries up to half the max, remove the older ones
                                        long sizeOfRemovedItemsInBytes = 0;

                                        // Walks from newest to oldest adding up sizes; once the
                                        // running total passes half the max, that file and every
                                        // older one are deleted. With the 20 MB default (10 MB
                                        // half) and files of 6, 3, 4 and 2 MB newest first, the
                                        // totals reach 6, 9, 13 and 15, so the 4 and 2 MB files go
                                        // and 9 MB stays.
                                        foreach (var key in olderKeys)
                                        {
                                            string path;
                                            if (pathsForDateTimeKeys.TryGetValue(key, out path))
                                            {
                                                // Add up sizes as we go through the files
                                                long pathSize = _fileHelperService.GetFileSizeInBytes (path);
                                                sizeOfRemovedItemsInBytes += pathSize;

                                                // Remove files once we're past half the max
                                                if(sizeOfRemovedItemsInBytes > (MaxCacheSizeInBytes / 2))
                                                {
                                                    _fileStore.DeleteFile(path);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                // Resetting in finally lets later calls start a new job even if
                                // the trim threw.
                                lock (_currentFilesystemTaskLock)
                                {
                                    _currentFilesystemTask = null;
                                }
                            }
                        });
                    return _currentFilesystemTask;
                }
            }
        }

        private long UnixTimestampFromDateTime(DateTime date)
        {
            // Whole seconds between the date and 1970-01-01 by tick difference, ignoring the
            // date's Kind; 1970-01-01 00:01:30 gives 90.
            return (date.Ticks - new DateTime(1970, 1, 1).Ticks) / TimeSpan.TicksPerSecond;
        }

        public Task ClearAsync()
        {
            lock (_currentFilesystemTaskLock)
            {
                // A running job is not interrupted: the clear is chained after it, whatever its
                // outcome, and Unwrap makes the returned task finish only when that later clear
                // has finished.
                if (_currentFilesystemTask != null)
                {
                    // Clear once the running task has finished
                    return _currentFilesystemTask.ContinueWith(previousTask => ClearAsync()).Unwrap();
                }
                else
                {
                    _currentFilesystemTask = Task.Run(() =>
                        {
                            if (_fileStore.FolderExists(CacheDirectory))
                            {
                                // Deletes the folder and its contents recursively; the next
                                // GetFileUrlForKey call creates it again.
                                _fileStore.DeleteFolder(CacheDirectory, true);
                            }

                            lock (_currentFilesystemTaskLock)
                            {
                                _currentFilesystemTask = null;
                            }
                        });
                    return _currentFilesystemTask;
                }
            }
        }

        #endregion
    }
}
