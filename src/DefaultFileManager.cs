/*
 * Desktop file access. Isolated storage comes from the user's domain store, and both stream
 * methods open an existing file through File.Open, which throws if the path does not exist.
 */
using System.IO;
using System.IO.IsolatedStorage;

namespace CynoNix
{
    public class DefaultFileManager : IFileManager
    {
        public System.IO.IsolatedStorage.IsolatedStorageFile GetDefaultIsolatedStorageFileStore()
        { 
            return System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForDomain();
        }

        public Stream GetInstalledLocationFileStream(string path, System.IO.FileMode fileMode)
        {
            return System.IO.File.Open(path, System.IO.FileMode.Open);
        }

        public Stream GetLocalFileStream(string path, System.IO.FileMode fileMode, System.IO.FileAccess access)
        {
            return System.IO.File.Open(path, System.IO.FileMode.Open, access);
        }
    }
}
