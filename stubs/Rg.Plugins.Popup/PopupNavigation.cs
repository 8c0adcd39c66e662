// Stand-in for Rg.Plugins.Popup (not served): the stack of the popups now shown.
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Services
{
    public sealed class PopupNavigation
    {
        private readonly List<PopupPage> popupStack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        /// <summary>
        /// The popups now shown, oldest first.
        /// </summary>
        public IReadOnlyList<PopupPage> PopupStack => this.popupStack;

        internal void Push(PopupPage page) => this.popupStack.Add(page);

        internal void Pop()
        {
            if (this.popupStack.Count == 0)
                throw new InvalidOperationException("No popup is shown.");

            this.popupStack.RemoveAt(this.popupStack.Count - 1);
        }

        internal void Clear() => this.popupStack.Clear();
    }
}
