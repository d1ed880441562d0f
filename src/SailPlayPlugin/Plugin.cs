/*
 * Logs the plug-in's start, with its project name, version and release type, and logs its stop,
 * both through the SailPlayPlugin logger.
 */
using System;
using System.Collections.Generic;

namespace SailPlayPlugin
{
    public static class Plugin
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType,
            string releaseVersion)
        {
            // The `:l` format writes these strings without quotes.
            PluginContext.Log.Information("Plugin {ProjectName:l} {ReleaseVersion:l} ({ReleaseType:l}) started.",
                projectName, releaseVersion, releaseType);
        }

        public static void Stop()
        {
            PluginContext.Log.Information("Plugin is stopping.");
        }
    }
}
