using MvvmCross.Platform;
using MvvmCross.Plugins.File;
using QuasaDex.Data.Core.Caching;
using QuasaDex.Data.Core.FileSystem;
using QuasaDex.Data.Core.UserPreferences;
using Xunit;

namespace Solrevel.Tests;

/// <summary>QuasaDex.Data on the phone: the file cache on the app's file store, list preferences, file system facts.</summary>
public sealed class DataLibraryTests : IDisposable
{
    readonly TestPhone _phone = new();
    readonly IMvxFileStore _files;

    public DataLibraryTests()
    {
        _phone.Start();
        _files = Mvx.Resolve<IMvxFileStore>();
    }

    public void Dispose() => _phone.Dispose();

    string Download(string name, int bytes)
    {
        _files.WriteFile(name, new string('x', bytes));
        return name;
    }

    [Fact]
    public void FileCachePutsGetsAndRemovesObjects()
    {
        var cache = Mvx.Resolve<INMFileCacheService>();
        Assert.False(cache.TryGetObject("https://example.com/logo.png", out _));

        string cached = cache.PutObject("https://example.com/logo.png", Download("logo.png", 10));
        Assert.StartsWith("cache/", cached);
        Assert.EndsWith(".png", cached);
        Assert.False(_files.Exists("logo.png"));
        Assert.True(cache.TryGetObject("https://example.com/logo.png", out string found));
        Assert.Equal(cached, found);
        Assert.Equal(10, File.ReadAllText(_files.NativePath(found)).Length);

        Assert.True(cache.TryRemoveObject("https://example.com/logo.png"));
        Assert.False(cache.TryGetObject("https://example.com/logo.png", out _));
        Assert.False(cache.TryRemoveObject("https://example.com/logo.png"));
        Assert.Equal("missing.png", cache.PutObject("other", "missing.png"));
    }

    [Fact]
    public async Task FileCacheTrimsTheOldestObjectsDownToHalfItsSize()
    {
        var cache = Mvx.Resolve<INMFileCacheService>();
        cache.MaxCacheSizeInMegabytes = 2.5f / 1024;
        for (int i = 0; i < 4; i++)
        {
            string path = cache.PutObject("key" + i, Download("file" + i, 1024));
            File.SetLastWriteTime(_files.NativePath(path), DateTime.Now.AddMinutes(i - 10));
        }

        await cache.TrimAsync();

        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => cache.TryGetObject("key" + i, out _)));
        cache.MaxCacheSizeInMegabytes = 20;
        cache.PutObject("key0", Download("file0", 1024));
        await cache.TrimAsync();
        Assert.True(cache.TryGetObject("key0", out _));

        await cache.ClearAsync();
        Assert.False(_files.FolderExists("cache"));
        Assert.False(cache.TryGetObject("key0", out _) || cache.TryGetObject("key3", out _));
    }

    [Fact]
    public void FileSystemServiceTellsSizeAndLastWriteTime()
    {
        string path = _files.NativePath(Download("report.txt", 123));
        var written = new DateTime(2024, 5, 6, 7, 8, 9);
        File.SetLastWriteTime(path, written);

        var fileSystem = Mvx.Resolve<INMFileSystemService>();
        Assert.Equal(123, fileSystem.GetFileSizeInBytes(path));
        Assert.Equal(written, fileSystem.GetLastWriteTime(path));
    }

    [Fact]
    public void UserPreferencesKeepListsAcrossARestart()
    {
        var preferences = Mvx.Resolve<INMUserPreferencesService>();
        Assert.Equal(new[] { "none" }, preferences.GetList("recentOrders", new List<string> { "none" }));
        preferences.PutList("recentOrders", new List<string> { "A-1", "B-2" });

        _phone.Device.Quit();
        _phone.Start();
        preferences = Mvx.Resolve<INMUserPreferencesService>();
        Assert.Equal(new[] { "A-1", "B-2" }, preferences.GetList("recentOrders", new List<string>()).OrderBy(s => s));
        preferences.Remove("recentOrders");
        Assert.Empty(preferences.GetList("recentOrders", new List<string>()));
    }
}
