// Stand-in for Xamarin.Essentials on Android: what a pick asks for.
namespace Xamarin.Essentials
{
    public class PickOptions
    {
        public string PickerTitle { get; set; }

        public FilePickerFileType FileTypes { get; set; }
    }
}
