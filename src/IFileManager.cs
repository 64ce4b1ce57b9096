/*
 * File access used for saves: the isolated storage store, and streams on installed or local files.
 */
using System.IO;
using System.IO.IsolatedStorage;

namespace CynoNix
{
    public interface IFileManager
    {
        IsolatedStorageFile GetDefaultIsolatedStorageFileStore();

        Stream GetInstalledLocationFileStream(string path, FileMode fileMode);

        Stream GetLocalFileStream(string path, FileMode fileMode, FileAccess access);
    }
}
