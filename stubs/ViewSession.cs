// Stand-in for the Awesome.Iiko.ViewSession UI library, which is not served: it lets the plug-in
// start and stop; no windows are shown here.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
