using System.Threading;
using System.Threading.Tasks;

namespace Solribex.Presentation.View.UseCase
{
    /// <summary>
    /// A step of a use case: runs with an input and completes with its output.
    /// </summary>
    public interface LifecycleStep<TInput, TOutput>
    {
        Task<TOutput> RunAsync(TInput input, PresentationExecutionContext context, CancellationToken cancellationToken);
    }
}
