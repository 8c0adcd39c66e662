// Stand-in for Rg.Plugins.Popup (not served): a page shown above the navigation stack.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}
