/*
 * Shows alerts and yes/no questions through Xamarin.Forms DisplayAlert. The page is either the one
 * given at construction or, with the injectable parameterless constructor, the application's main
 * page at the moment of each call. ShowAsync puts localized severity text in front of the title
 * and shows a single OK button. The question methods turn the user's choice into Yes or No. Each
 * alert task goes through WithSync before its result is used.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Solribex.Infraestrutura.Dependency;
using Xamarin.Forms;

namespace Solribex.Presentation.View.XamarinForms.Navigations
{
    public sealed class XamarinFormsMessageDialogWithSync : MessageDialog
    {
        private readonly Page currentPage;

        public XamarinFormsMessageDialogWithSync(Page currentPage)
        {
            this.currentPage = currentPage;
        }

        [Injectable(null)]
        public XamarinFormsMessageDialogWithSync()
        {
            currentPage = null;
        }

        /// <summary>
        /// This is evaluated on every access, so a dialog built without a page follows any change
        /// to the main page made after construction.
        /// </summary>
        private Page CurrentPage => currentPage ?? Application.Current.MainPage;

        public async Task<MessageDialogResult> ShowAsync(
            String message,
            String title = null,
            EventLevel severity = EventLevel.Information,
            MessageDialogResult defaultResult = MessageDialogResult.None)
        {
            // For example, severity Warning with title "Save" gives the warning text, then ":
            // Save". A null or empty title leaves only the severity text.
            title = String.IsNullOrEmpty(title)
                ? GetEventLevelText(severity)
                : GetEventLevelText(severity) + ": " + title;

            await CurrentPage.DisplayAlert(
                title,
                message,
                Messages.ButtonOk).WithSync();

            // The alert has only one button, so closing it is always reported as Ok.
            return MessageDialogResult.Ok;
        }

        public async Task<MessageDialogResult> ShowQuestionAsync(
            String message,
            String title = null,
            MessageDialogResult defaultResult = MessageDialogResult.None)
        {
            // The title is passed as given, with no severity prefix. DisplayAlert returns true
            // when the accept button, here Yes, is chosen.
            var isAccepted = await CurrentPage.DisplayAlert(
                title,
                message,
                Messages.ButtonYes,
                Messages.ButtonNo).WithSync();

            return isAccepted
                ? MessageDialogResult.Yes
                : MessageDialogResult.No;
        }

        public Task<MessageDialogResult> ShowCancelableQuestionAsync(
            String message,
            String title = null,
            MessageDialogResult defaultResult = MessageDialogResult.None)
        {
            // The same two buttons are shown as in a plain question, so only Yes or No can come
            // back.
            return ShowQuestionAsync(message, title, defaultResult);
        }

        private static string GetEventLevelText(EventLevel value)
        {
            switch (value)
            {
                case EventLevel.Trace:
                    return Messages.EventLevelTrace;
                case EventLevel.Debug:
                    return Messages.EventLevelDebug;
                case EventLevel.Information:
                    return Messages.EventLevelInformation;
                case EventLevel.Warning:
                    return Messages.EventLevelWarning;
                case EventLevel.Error:
                    return Messages.EventLevelError;
                case EventLevel.Fatal:
                    return Messages.EventLevelFatal;
                default:
                    // A level outside the six listed values throws here, so ShowAsync fails before
                    // any alert is shown.
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }
    }
}
