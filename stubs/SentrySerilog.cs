// Replacement for Sentry.Serilog, which is not served: a Serilog sink that hands events and
// breadcrumbs to the Sentry SDK.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;
        public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
    }

    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration,
            Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }

    /// <summary>
    /// Initialises the SDK with the options and closes it when the logger is closed.
    /// </summary>
    internal sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions options;
        private readonly IDisposable sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            this.options = options;
            sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            // Serilog's Verbose and Debug both become Sentry's Debug; the rest map one to one.
            var level = (SentryLevel)Math.Max(0, (int)logEvent.Level - 1);
            if (logEvent.Level >= options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = level });
            }
            else if (logEvent.Level >= options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)Enum.Parse(typeof(BreadcrumbLevel), level.ToString()));
            }
        }

        public void Dispose() => sdk.Dispose();
    }
}
