/*
 * A no-op LifecycleApplication: Run completes at once without using the cancellation token, and
 * Finish does nothing.
 */
using System.Threading;
using System.Threading.Tasks;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.XamarinForms.Navigations
{
    public sealed class LifecycleApplicationXamarinFormsNull : LifecycleApplication
    {
        public Task Run(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public void Finish() { }
    }
}
