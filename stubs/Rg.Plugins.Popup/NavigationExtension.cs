// Stand-in for Rg.Plugins.Popup (not served): shows and closes popups on PopupNavigation's stack.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        /// <summary>
        /// The animate flag is ignored and the task completes at once, whereas the plugin animates
        /// the popup when the flag is true.
        /// </summary>
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            PopupNavigation.Instance.Push(page);
            return Task.CompletedTask;
        }

        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
        {
            PopupNavigation.Instance.Pop();
            return Task.CompletedTask;
        }

        public static Task PopAllPopupAsync(this INavigation sender, bool animate = true)
        {
            PopupNavigation.Instance.Clear();
            return Task.CompletedTask;
        }
    }
}
