using System;
using System.IO;
using System.Linq;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Serilog;
using Xunit;

public class EntryPointTests
{
    private readonly StringWriter terminalLog = new StringWriter();

    /// <summary>
    /// Splits the captured log on line breaks and drops empty entries, so the newline after the
    /// last line adds no blank element.
    /// </summary>
    private string[] Lines => terminalLog.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

    [Fact]
    public void StartThenStop()
    {
        PluginContext.Connect(new StandInTerminal(terminalLog, "Front 1", "Cafe Central", "DC-01"));

        var plugin = new EntryPoint();
        Assert.Equal(new[] { "Info: Plugin iiko-sailplay 3.21.21 (dev) started." }, Lines);

        plugin.Dispose();
        // Skip(1) leaves out the start line checked above, so only the lines written by Dispose
        // are compared.
        Assert.Equal(new[] { "Info: Plugin is stopping.", "Info: Plugin stopped." }, Lines.Skip(1));
    }

    [Fact]
    public void FailedStartIsLoggedAndStopStillRuns()
    {
        // No restaurant name is given, so GetHostRestaurant returns null, and starting is expected
        // to log one error naming NullReferenceException.
        PluginContext.Connect(new StandInTerminal(terminalLog, "Front 1", null, null));

        var plugin = new EntryPoint();
        Assert.StartsWith("Error: ", Assert.Single(Lines));
        Assert.Contains("NullReferenceException", Lines[0]);

        plugin.Dispose();
        Assert.Equal("Info: Plugin stopped.", Lines.Last());
    }

    [Fact]
    public void IikoSinkMapsLevels()
    {
        PluginContext.Connect(new StandInTerminal(terminalLog, "Front 1", "Cafe Central", "DC-01"));
        var exception = new InvalidOperationException("boom");
        using (var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink().CreateLogger())
        {
            logger.Error(exception, "error with exception");
            logger.Error("error");
            logger.Information("information");
            logger.Verbose("verbose");
            logger.Debug("debug");
            logger.Warning("warning");
            logger.Fatal(exception, "fatal");
        }

        // Verbose and Debug arrive as Warn and Fatal as Error. With an exception, the terminal
        // adds its type name and message in parentheses.
        Assert.Equal(new[]
        {
            "Error: error with exception (InvalidOperationException: boom)",
            "Error: error",
            "Info: information",
            "Warn: verbose",
            "Warn: debug",
            "Warn: warning",
            "Error: fatal (InvalidOperationException: boom)",
        }, Lines);
    }
}
