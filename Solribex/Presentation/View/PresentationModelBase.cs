using System.Threading;
using System.Threading.Tasks;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// The state of a use case behind a presenter. A run completes with the output given to
    /// <see cref="Finish"/>.
    /// </summary>
    public abstract class PresentationModelBase<TInput, TOutput> : LifecycleStep<TInput, TOutput>
    {
        private TaskCompletionSource<TOutput> run;

        protected TInput Input { get; private set; }

        protected PresentationExecutionContext Context { get; private set; }

        public Task<TOutput> RunAsync(TInput input, PresentationExecutionContext context, CancellationToken cancellationToken)
        {
            this.Input = input;
            this.Context = context;
            this.run = new TaskCompletionSource<TOutput>();

            return this.run.Task;
        }

        /// <summary>
        /// Ends the waiting run with the output; false when no run is waiting.
        /// </summary>
        public Task<bool> Finish(TOutput output)
        {
            var waiting = Interlocked.Exchange(ref this.run, null);

            return Task.FromResult(waiting != null && waiting.TrySetResult(output));
        }
    }
}
