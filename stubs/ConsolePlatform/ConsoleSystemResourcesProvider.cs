// Stand-in for the phone's system resources: an empty dictionary, as Application asks for one.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ConsolePlatform
{
    internal sealed class ConsoleSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
