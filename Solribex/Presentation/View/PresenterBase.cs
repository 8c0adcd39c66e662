using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// A screen that runs the use case of its model.
    /// </summary>
    public interface PresenterBase<TModelo, TInput, TOutput> : PresenterHandle, LifecycleStep<TInput, TOutput>
        where TModelo : PresentationModelBase<TInput, TOutput>
    {
    }
}
