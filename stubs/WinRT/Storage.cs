// Stand-in for WinRT Windows.Storage (StorageFile, StorageFolder, ApplicationData), which no registry
// serves for net48. Written from the program's calls: files are plain paths, CopyAsync really copies
// the file into the folder under its own name (failing, as the OS does by default, when a file of
// that name is already there), and the app's local folder is a folder under %LocalAppData% named
// after the program.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace Windows.Storage
{
    public class StorageFile
    {
        private StorageFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string Name => global::System.IO.Path.GetFileName(Path);

        public static Task<StorageFile> GetFileFromPathAsync(string path)
        {
            return Task.Run(() =>
            {
                string fullPath = global::System.IO.Path.GetFullPath(path);
                if (!File.Exists(fullPath))
                {
                    throw new FileNotFoundException(fullPath);
                }
                return new StorageFile(fullPath);
            });
        }

        public Task<StorageFile> CopyAsync(StorageFolder destinationFolder)
        {
            return Task.Run(() =>
            {
                string target = global::System.IO.Path.Combine(destinationFolder.Path, Name);
                File.Copy(Path, target, false);
                return new StorageFile(target);
            });
        }
    }

    public class StorageFolder
    {
        internal StorageFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public class ApplicationData
    {
        private static ApplicationData current;

        private ApplicationData()
        {
            string appName = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name;
            string localPath = global::System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), appName, "LocalState");
            Directory.CreateDirectory(localPath);
            LocalFolder = new StorageFolder(localPath);
        }

        public static ApplicationData Current => current ?? (current = new ApplicationData());

        public StorageFolder LocalFolder { get; }
    }
}
