/*
 * The constructor configures Serilog to write to an HTTP endpoint, Sentry and the host log,
 * initializes SailPlayPlugin.PluginContext and ViewSession, and then starts SailPlayPlugin.Plugin
 * with a shared subscription stack. Any startup exception is written to the host log and
 * swallowed, so the host still receives a plugin instance. Dispose runs in the reverse order: it
 * stops the plugin, empties the stack, shuts down ViewSession and flushes Serilog. Each teardown
 * step has its own try, so a failure in one step does not skip the steps after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using Plugin.Extensions;
using Sentry;
using Sentry.Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Passed to SailPlayPlugin.Plugin.Run. Whatever it holds at Dispose is popped, so the
        /// entries added last are disposed first.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            try
            {
                // The logger is configured first so that Serilog events from the later steps reach
                // the sinks instead of Serilog's default silent logger.
                InitializeComponents();
                ViewSession.Initialize();

                SailPlayPlugin.Plugin.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
            }
            catch (Exception e)
            {
                // The host API logger is used here because Serilog may not have been configured
                // when the exception was thrown.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlayPlugin.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // With queueLimitBytes set to null, the HTTP sink's buffer has no size cap.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty(nameof(Consts.ProjectName), Consts.ProjectName)
                .Enrich.WithProperty(nameof(Consts.SourceName), Consts.SourceName)
                .Enrich.WithProperty(nameof(Consts.ReleaseVersion), Consts.ReleaseVersion)
                .Enrich.WithProperty(nameof(Consts.ReleaseType), Consts.ReleaseType)
                .WriteTo.Http(Consts.ElkUrl, queueLimitBytes: null)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 100;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    // Information events and above become breadcrumbs; only Warning and above are
                    // sent to Sentry as events.
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    item.DefaultTags.Add(nameof(Consts.ProjectName), Consts.ProjectName);
                    item.DefaultTags.Add(nameof(Consts.SourceName), Consts.SourceName);
                    item.DefaultTags.Add(nameof(Consts.ReleaseVersion), Consts.ReleaseVersion);
                    item.DefaultTags.Add(nameof(Consts.ReleaseType), Consts.ReleaseType);
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        /// <summary>
        /// Adds the host terminal and restaurant as Sentry tags. DefaultTags is a dictionary whose
        /// Add throws on a duplicate key, so these names must stay distinct from the four tags
        /// added before this call.
        /// </summary>
        private static void AddIikoTags(SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }


        public void Dispose()
        {
            try
            {
                // InvalidComObjectException means a COM object was used after its runtime wrapper
                // was released. It is dropped without logging, while other exceptions are logged
                // and teardown continues.
                SailPlayPlugin.Plugin.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Pop runs before Dispose, so an entry whose Dispose throws has already left the stack
            // and the loop still ends.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // CloseAndFlush drains the buffered HTTP and Sentry events and resets Log.Logger, so
            // the final message goes directly to the host log.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
