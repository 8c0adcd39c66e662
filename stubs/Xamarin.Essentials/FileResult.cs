// Stand-in for Xamarin.Essentials on Android: a file that a pick gave.
namespace Xamarin.Essentials
{
    public class FileResult : FileBase
    {
        internal FileResult(string fullPath)
            : base(fullPath)
        {
        }
    }
}
