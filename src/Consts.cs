/*
 * Holds the compile-time values that EntryPoint feeds to the license attribute, the HTTP and
 * Sentry log sinks, the log enrichment properties and SailPlayPlugin.Plugin.Run.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string SentryDsn = "https://public-key-placeholder@sentry.example/1";
        public const string ElkUrl = "https://logs.example";
        /// <summary>
        /// Used both as the Sentry Release and as a log tag, while ReleaseType doubles as the
        /// Sentry Environment.
        /// </summary>
        public const string ReleaseVersion = "3.21.21";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "SailPlayPlugin";
    }
}
