// Stands in for the MvvmCross 5 File plugin: a file store on a real folder; relative paths are taken
// from that folder, absolute paths as they are.
using System.Collections.Generic;
using System.IO;
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Plugins.File
{
    /// <summary>
    /// A file store rooted at one folder, where every member maps its path through NativePath so
    /// that relative paths fall under the base folder. It has fewer members than the library's
    /// IMvxFileStore, which also reads and writes bytes and opens streams.
    /// </summary>
    public interface IMvxFileStore
    {
        bool TryReadTextFile(string path, out string contents);
        void WriteFile(string path, string contents);
        bool Exists(string path);
        void DeleteFile(string path);
        bool TryMove(string from, string to, bool overwrite);
        string NativePath(string path);
        void EnsureFolderExists(string folderPath);
        bool FolderExists(string folderPath);
        IEnumerable<string> GetFilesIn(string folderPath);
        void DeleteFolder(string folderPath, bool recursive);
    }

    public class MvxFileStore : IMvxFileStore
    {
        readonly string _basePath;

        public MvxFileStore(string basePath)
        {
            _basePath = basePath;
            Directory.CreateDirectory(basePath);
        }

        public string NativePath(string path) => string.IsNullOrEmpty(path) ? _basePath : Path.Combine(_basePath, path);

        public bool TryReadTextFile(string path, out string contents)
        {
            contents = null;
            if (!System.IO.File.Exists(NativePath(path))) return false;
            contents = System.IO.File.ReadAllText(NativePath(path));
            return true;
        }

        public void WriteFile(string path, string contents)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(NativePath(path)));
            System.IO.File.WriteAllText(NativePath(path), contents);
        }

        public bool Exists(string path) => System.IO.File.Exists(NativePath(path));

        public void DeleteFile(string path) => System.IO.File.Delete(NativePath(path));

        public bool TryMove(string from, string to, bool overwrite)
        {
            if (!Exists(from) || (!overwrite && Exists(to))) return false;
            System.IO.File.Move(NativePath(from), NativePath(to), overwrite);
            return true;
        }

        public void EnsureFolderExists(string folderPath) => Directory.CreateDirectory(NativePath(folderPath));

        public bool FolderExists(string folderPath) => Directory.Exists(NativePath(folderPath));

        public IEnumerable<string> GetFilesIn(string folderPath) => Directory.GetFiles(NativePath(folderPath));

        public void DeleteFolder(string folderPath, bool recursive) => Directory.Delete(NativePath(folderPath), recursive);
    }

    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
            Mvx.Resolve<IMvxPluginManager>().EnsurePlatformAdaptionLoaded<PluginLoader>();
        }
    }
}
