/*
 * Creates the default save-path and file managers once, on first use, and exposes them read-only.
 */
using CynoNix.Saving;

namespace CynoNix
{
	public static class Global
	{
		static Global()
		{
			PathManager = new DefaultPathManager();
			FileManager = new DefaultFileManager();
		}

		public static IPathManager PathManager { get; private set; }

		public static IFileManager FileManager
		{
			get; private set;
		}
	}
}
