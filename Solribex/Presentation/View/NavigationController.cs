/*
 * Keeps a stack of presenters. A push adds a presenter and starts its use case, and a root
 * replaces the whole stack with one presenter. A pop ends a model's run with an output. The task
 * returned by a push or a root completes with the output later passed to PopAsync for that
 * presenter's model. Void fills the place of a missing input or output, and CreateContext gives
 * the dialogs and the synchronization context that a run uses.
 */
using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// Pushes and pops presenters and runs their use cases.
    /// </summary>
    public interface NavigationController
    {
        PresentationExecutionContext CreateContext();

        Task InternalPopAsync();

        /// <summary>
        /// The tests expect it to keep only the bottom presenter and remove every popup, and to
        /// fault with InvalidOperationException when nothing was pushed.
        /// </summary>
        Task PopToRootAsync();

        /// <summary>
        /// The tests expect true when the model's run ends with the output, and false, with nothing
        /// popped, for a model that the stack does not hold.
        /// </summary>
        Task<bool> PopAsync(PresentationModelBase<Void, Void> modelo);

        Task<bool> PopAsync<TInput>(PresentationModelBase<TInput, Void> modelo);

        Task<bool> PopAsync<TOutput>(PresentationModelBase<Void, TOutput> modelo, TOutput output);

        Task<bool> PopAsync<TInput, TOutput>(PresentationModelBase<TInput, TOutput> modelo, TOutput output);

        Task<Void> PushAsync<TModelo>(PresenterBase<TModelo, Void, Void> presenter)
            where TModelo : PresentationModelBase<Void, Void>;

        Task<TOutput> PushAsync<TModelo, TOutput>(PresenterBase<TModelo, Void, TOutput> presenter)
            where TModelo : PresentationModelBase<Void, TOutput>;

        Task<Void> PushAsync<TModelo, TInput>(PresenterBase<TModelo, TInput, Void> presenter, TInput input)
            where TModelo : PresentationModelBase<TInput, Void>;

        Task<TOutput> PushAsync<TModelo, TInput, TOutput>(PresenterBase<TModelo, TInput, TOutput> presenter, TInput input)
            where TModelo : PresentationModelBase<TInput, TOutput>;

        Task<Void> RootAsync<TModelo>(PresenterBase<TModelo, Void, Void> presenter)
            where TModelo : PresentationModelBase<Void, Void>;

        Task<TOutput> RootAsync<TModelo, TOutput>(PresenterBase<TModelo, Void, TOutput> presenter)
            where TModelo : PresentationModelBase<Void, TOutput>;

        Task<Void> RootAsync<TModelo, TInput>(PresenterBase<TModelo, TInput, Void> presenter, TInput input)
            where TModelo : PresentationModelBase<TInput, Void>;

        Task<TOutput> RootAsync<TModelo, TInput, TOutput>(PresenterBase<TModelo, TInput, TOutput> presenter, TInput input)
            where TModelo : PresentationModelBase<TInput, TOutput>;
    }
}
