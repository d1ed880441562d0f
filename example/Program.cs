// The terminal's part: it hands the plug-in a stand-in terminal that logs to the console, starts the
// plug-in, and stops it on Enter. Arguments: terminal name, restaurant name, department code.
using System;
using System.Linq;
using Plugin;
using Resto.Front.Api;

internal static class Program
{
    private static void Main(string[] args)
    {
        PluginContext.Connect(new StandInTerminal(Console.Out, args.ElementAtOrDefault(0), args.ElementAtOrDefault(1),
            args.ElementAtOrDefault(2)));
        var plugin = new EntryPoint();
        Console.WriteLine("Plug-in started; press Enter to stop it.");
        Console.ReadLine();
        plugin.Dispose();
    }
}
