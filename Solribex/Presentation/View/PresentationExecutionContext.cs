using System.Threading;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// What a use case's run may use of the view: its dialogs and its synchronization context.
    /// </summary>
    public sealed class PresentationExecutionContext
    {
        public PresentationExecutionContext(MessageDialog messageDialog, SynchronizationContext synchronizationContext)
        {
            this.MessageDialog = messageDialog;
            this.SynchronizationContext = synchronizationContext;
        }

        public MessageDialog MessageDialog { get; }

        public SynchronizationContext SynchronizationContext { get; }
    }
}
