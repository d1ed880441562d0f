/*
 * Forwards Serilog events to the host's PluginContext.Log. Each message template is rendered with
 * the optional format provider, and the event's level picks the Error, Info or Warn call.
 */
using System;
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        /// <summary>
        /// EntryPoint's logger sets no minimum level, so Serilog's default of Information filters
        /// out Verbose and Debug before Emit is called, and only Warning reaches the final branch.
        /// </summary>
        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage(_formatProvider);
            // Only Error and Fatal events carry the exception into the host log.
            if (logEvent.Level >= LogEventLevel.Error && logEvent.Exception != null)
            {
                PluginContext.Log.Error(message, logEvent.Exception);
            }
            else if (logEvent.Level >= LogEventLevel.Error)
            {
                PluginContext.Log.Error(message);
            }
            else if (logEvent.Level == LogEventLevel.Information)
            {
                PluginContext.Log.Info(message);
            }
            else
            {
                // Verbose, Debug and Warning all fall through to Warn.
                PluginContext.Log.Warn(message);
            }
        }
    }
}
