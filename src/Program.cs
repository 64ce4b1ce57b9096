using System;

namespace CynoNix
{
#if WINDOWS || LINUX
    /// <summary>
    /// The main class.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            var game = new Game1();
            
            
            try
            {
               game.Run();
            }
            catch (Exception ex)
            {
                game.WriteErrorLog("ERROR_LOG.txt", ex);
                throw;
            }
            
        }
    }
#endif
}
