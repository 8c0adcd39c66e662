/*
 * Runs an application with a cancellation token; Finish ends it.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Solribex.Presentation.View.UseCase
{
    public interface LifecycleApplication
    {
        Task Run(CancellationToken cancellationToken);

        void Finish();
    }
}
