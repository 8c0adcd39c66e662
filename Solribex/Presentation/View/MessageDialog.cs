/*
 * Shows the user a message or a question and completes with the button they chose, as a
 * MessageDialogResult. The title is optional, the severity defaults to Information and
 * defaultResult defaults to None.
 */
using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    public interface MessageDialog
    {
        Task<MessageDialogResult> ShowAsync(
            string message,
            string title = null,
            EventLevel severity = EventLevel.Information,
            MessageDialogResult defaultResult = MessageDialogResult.None);

        Task<MessageDialogResult> ShowQuestionAsync(
            string message,
            string title = null,
            MessageDialogResult defaultResult = MessageDialogResult.None);

        Task<MessageDialogResult> ShowCancelableQuestionAsync(
            string message,
            string title = null,
            MessageDialogResult defaultResult = MessageDialogResult.None);
    }
}
