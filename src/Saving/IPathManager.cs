/*
 * Maps a relative path to where it lives: beside the installed game, or in local storage.
 */
namespace CynoNix.Saving
{
    public interface IPathManager
    {
        string ToInstalledLocationPath(string path);

        string ToLocalStoragePath(string path);
    }
}
