/*
 * Builds XamarinFormsNavigationController instances that share the factory's metadata and
 * synchronization context. Create builds the controller inside a synchronous Send on that context,
 * so construction runs wherever the context dispatches and the caller waits until it finishes.
 * CreateAsync builds it on the calling thread and returns an already completed task.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Solribex.Framework.Infraestrutura;

namespace Solribex.Presentation.View.XamarinForms
{
    public sealed class XamarinFormsNavigationControllerFactory : NavigationControllerFactory
    {
        private readonly ApplicationMetadata applicationMetadata;
        private readonly SynchronizationContext synchronizationContext;

        public XamarinFormsNavigationControllerFactory(ApplicationMetadata applicationMetadata, SynchronizationContext synchronizationContext)
        {
            this.applicationMetadata = applicationMetadata;
            this.synchronizationContext = synchronizationContext;
        }

        public NavigationController Create()
        {
            // The StrongBox carries the new instance out of the delegate. Send returns only after
            // the delegate has run, so Value is set by the time it is read below.
            var result = new StrongBox<XamarinFormsNavigationController>();

            synchronizationContext.Send(state =>
            {
                ((StrongBox<XamarinFormsNavigationController>)state).Value =
                    new XamarinFormsNavigationController(applicationMetadata, synchronizationContext);

            }, result);

            return result.Value;
        }

        public Task<NavigationController> CreateAsync()
        {
            var result = new XamarinFormsNavigationController(applicationMetadata, synchronizationContext);

            return Task.FromResult((NavigationController)result);
        }
    }
}
