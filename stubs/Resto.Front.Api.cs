// Stand-in for the terminal program's plug-in API (Resto.Front.Api), which the terminal hands to its
// plug-ins and which is not served: only the members this plug-in calls, and a stand-in terminal.
using System;
using System.IO;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static StandInTerminal Log { get; private set; }
        public static StandInTerminal Operations { get; private set; }

        /// <summary>
        /// Called by the terminal before it creates the plug-in.
        /// </summary>
        public static void Connect(StandInTerminal terminal)
        {
            Log = terminal;
            Operations = terminal;
        }
    }

    public sealed class Terminal
    {
        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get; set; }
    }

    public sealed class Restaurant
    {
        public string Name { get; set; }
        public string DepartmentCode { get; set; }
    }

    /// <summary>
    /// The terminal's side: its log, written level first to a TextWriter, and the terminal and
    /// restaurant it was built with (no restaurant when none was given).
    /// </summary>
    public sealed class StandInTerminal
    {
        private readonly TextWriter output;
        private readonly Terminal terminal;
        private readonly Restaurant restaurant;

        public StandInTerminal(TextWriter output, string terminalName, string restaurantName, string departmentCode)
        {
            this.output = output;
            terminal = new Terminal { Name = terminalName };
            if (restaurantName != null)
            {
                restaurant = new Restaurant { Name = restaurantName, DepartmentCode = departmentCode };
            }
        }

        public Terminal GetHostTerminal() => terminal;

        public Restaurant GetHostRestaurant() => restaurant;

        public void Error(string message) => Write("Error", message);

        public void Error(string message, Exception exception) =>
            Write("Error", $"{message} ({exception.GetType().Name}: {exception.Message})");

        public void Info(string message) => Write("Info", message);

        public void Warn(string message) => Write("Warn", message);

        private void Write(string level, string message)
        {
            lock (output)
            {
                output.WriteLine($"{level}: {message}");
            }
        }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// Names the licence module the terminal checks before it loads the plug-in; the stand-in
    /// terminal makes no licence decision.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}
