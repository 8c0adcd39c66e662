// Stand-in for Xamarin.Essentials on Android: a file on this machine's disk.
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FileBase
    {
        internal FileBase(string fullPath)
        {
            this.FullPath = fullPath;
        }

        public string FullPath { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(this.FullPath));
    }
}
