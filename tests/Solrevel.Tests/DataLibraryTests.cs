/*
 * Exercises the QuasaDex data services as the started phone registers them on the app's file
 * store. The file cache moves downloaded files under cache/, trims them oldest-first and clears
 * them, and it recovers from a failed trim and from a clear that overlaps a trim. The tests also
 * read file facts through the file system service and check that list preferences survive a
 * restart. xUnit builds a new instance for each test, so each test starts its own phone in the
 * constructor and disposes it afterwards.
 */
using MvvmCross.Platform;
using MvvmCross.Plugins.File;
using QuasaDex.Data.Core.Caching;
using QuasaDex.Data.Core.FileSystem;
using QuasaDex.Data.Core.UserPreferences;
using QuasaDex.Misc.Core.Backup;
using Xunit;

namespace Solrevel.Tests;

/// <summary>QuasaDex.Data on the phone: the file cache on the app's file store, list preferences, file system facts.</summary>
public sealed class DataLibraryTests : IDisposable
{
    readonly TestPhone _phone = new();
    readonly IMvxFileStore _files;
    readonly INMFileCacheService _cache;

    public DataLibraryTests()
    {
        _phone.Start();
        _files = Mvx.Resolve<IMvxFileStore>();
        _cache = Mvx.Resolve<INMFileCacheService>();
    }

    public void Dispose() => _phone.Dispose();

    /// <summary>
    /// Fakes a finished download by writing that many 'x' characters, one byte each, into the file
    /// store. It returns the name so the call can be passed straight to PutObject.
    /// </summary>
    string Download(string name, int bytes = 1024)
    {
        _files.WriteFile(name, new string('x', bytes));
        return name;
    }

    [Fact]
    public void FileCachePutsGetsAndRemovesObjects()
    {
        string cached = _cache.PutObject("https://x.de/logo.png", Download("logo.png"));
        // The cached copy gets a numeric name, possibly negative, that keeps the source's
        // extension. The downloaded file itself is moved, not copied.
        Assert.Matches("^cache/-?[0-9]+[.]png$", cached);
        Assert.False(_files.Exists("logo.png"));
        Assert.True(_cache.TryGetObject("https://x.de/logo.png", out string found));
        Assert.Equal(cached, found);
        Assert.True(_files.Exists(found));
        Assert.True(_cache.TryRemoveObject("https://x.de/logo.png"));
        // After removal both the cache entry and its file are gone, so a second removal reports
        // false.
        Assert.False(_cache.TryGetObject("https://x.de/logo.png", out _) || _files.Exists(found));
        Assert.False(_cache.TryRemoveObject("https://x.de/logo.png"));
    }

    [Fact]
    public async Task FileCacheTrimsTheOldestObjectsDownToHalfItsSizeAndClears()
    {
        // The limit is about 2.5 KB and four 1 KB files are put. Their write times run from 9
        // minutes ago for file0 to 6 minutes ago for file3. Trimming to half the limit, about 1.25
        // KB, drops the three oldest and keeps only key3.
        _cache.MaxCacheSizeInMegabytes = 2.5f / 1024;
        for (int i = 0; i < 4; i++)
            File.SetLastWriteTime(_files.NativePath(_cache.PutObject("key" + i, Download("file" + i))), DateTime.Now.AddMinutes(i - 9));
        await _cache.TrimAsync();
        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => _cache.TryGetObject("key" + i, out _)));

        await _cache.ClearAsync();
        Assert.False(_files.FolderExists("cache"));
    }

    /// <summary>
    /// Size is a field so that each phase of the next test can swap in a different lookup.
    /// </summary>
    sealed class FileSystem : INMFileSystemService
    {
        public Func<string, long> Size;
        public DateTime GetLastWriteTime(string filePath) => File.GetLastWriteTime(filePath);
        public long GetFileSizeInBytes(string filePath) => Size(filePath);
    }

    [Fact]
    public async Task FileCacheTrimsAgainAfterAFailedTrimAndClearsAfterARunningOne()
    {
        // Every size lookup throws, so the first trim fails. The second part then checks that this
        // failure does not block later trims.
        var fileSystem = new FileSystem { Size = path => throw new FileNotFoundException(path) };
        var cache = new NMFileCacheService(_files, fileSystem, Mvx.Resolve<INMBackupService>());
        cache.PutObject("key", Download("file"));
        await Assert.ThrowsAsync<FileNotFoundException>(() => cache.TrimAsync());

        // The gate holds the size lookup, so the trim is still running when ClearAsync is called.
        // After Set both finish, and the cache folder is gone anyway.
        using var gate = new ManualResetEventSlim();
        fileSystem.Size = path => { gate.Wait(); return 1; };
        var trim = cache.TrimAsync();
        var clear = cache.ClearAsync();
        gate.Set();
        await trim;
        await clear;
        Assert.False(_files.FolderExists("cache"));
    }

    [Fact]
    public void FileSystemServiceTellsSizeAndLastWriteTime()
    {
        // 123 'x' characters make a file of 123 bytes.
        string path = _files.NativePath(Download("report.txt", 123));
        File.SetLastWriteTime(path, new DateTime(2024, 5, 6, 7, 8, 9));
        var fileSystem = Mvx.Resolve<INMFileSystemService>();
        Assert.Equal(123, fileSystem.GetFileSizeInBytes(path));
        Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), fileSystem.GetLastWriteTime(path));
    }

    [Fact]
    public void UserPreferencesKeepListsAcrossARestart()
    {
        Mvx.Resolve<INMUserPreferencesService>().PutList("recent", new List<string> { "A-1", "B-2" });
        // Quitting the device and starting again stands in for an app restart, so the list must
        // come from stored preferences. It is compared sorted, so the stored order is not relied
        // on.
        _phone.Device.Quit();
        _phone.Start();
        var preferences = Mvx.Resolve<INMUserPreferencesService>();
        Assert.Equal(new[] { "A-1", "B-2" }, preferences.GetList("recent", null).Order());
        // An unknown key returns the given default list.
        Assert.Equal(new[] { "none" }, preferences.GetList("other", new List<string> { "none" }));
    }
}
