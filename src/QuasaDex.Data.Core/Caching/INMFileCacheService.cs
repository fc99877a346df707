using System.Threading.Tasks;

namespace QuasaDex.Data.Core.Caching
{
    /// <summary>
    /// Maps string keys to cached files. Callers should keep the path returned by PutObject rather
    /// than assume the file moved, because it can be the original path. MaxCacheSizeInMegabytes is
    /// a float, so fractional limits are allowed, and TrimAsync brings the cache under it.
    /// </summary>
    public interface INMFileCacheService
    {
        /// <summary>
        /// Gets or sets the max size of the cache in megabytes.
        /// </summary>
        /// <value>The max size of the cache in megabytes.</value>
        float MaxCacheSizeInMegabytes {get;set;}

        /// <summary>
        /// Puts the file at the given location into the cache with the given key.
        /// </summary>
        /// <returns>The path to the cached file, or the original path if it could not be moved.</returns>
        /// <param name="key">Key.</param>
        /// <param name="originalFilePath">Original file path.</param>
        string PutObject(string key, string originalFilePath);

        /// <summary>
        /// Tries to get file path for the given file in the cache.
        /// </summary>
        /// <returns><c>true</c>, if get file path was found, <c>false</c> otherwise.</returns>
        /// <param name="key">Key.</param>
        /// <param name="filePath">File path.</param>
        bool TryGetObject(string key, out string filePath);

        /// <summary>
        /// Tries to remove file that exists in cache for key.
        /// </summary>
        /// <returns><c>true</c>, if object was found and removed, <c>false</c>if it wasn't found.</returns>
        /// <param name="key">Key.</param>
        bool TryRemoveObject(string key);

        /// <summary>
        /// Trims the cache size if needed to be under <seealso cref="MaxCacheSizeInMegabytes"/>.
        /// </summary>
        Task TrimAsync();

        /// <summary>
        /// Clears the cache, deletes all cached objects.
        /// </summary>
        Task ClearAsync();
    }
}
