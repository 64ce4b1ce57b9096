/*
 * Desktop path mapping that returns both installed-location and local-storage paths unchanged.
 */
namespace CynoNix.Saving
{
    public class DefaultPathManager : IPathManager
    {
        public string ToInstalledLocationPath(string path)
        {
            return path;
        }

        public string ToLocalStoragePath(string path) 
        {
            return path;
        }
    }
}
