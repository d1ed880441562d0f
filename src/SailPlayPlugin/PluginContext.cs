using Plugin;
using Serilog;

namespace SailPlayPlugin
{
    public static class PluginContext
    {
        /// <summary>
        /// The plug-in's logger: the global Serilog logger tagged with the plug-in's name.
        /// </summary>
        public static ILogger Log { get; private set; }

        /// <summary>
        /// Must run after the global logger is built, since it derives from it.
        /// </summary>
        public static void Initialize()
        {
            Log = Serilog.Log.Logger.ForContext(nameof(Consts.PluginName), Consts.PluginName);
        }
    }
}
