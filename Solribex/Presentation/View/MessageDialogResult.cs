/*
 * Buttons a dialog can complete with; None is the default.
 */
namespace Solribex.Presentation.View
{
    public enum MessageDialogResult
    {
        None,
        Ok,
        Yes,
        No
    }
}
