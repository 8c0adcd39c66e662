/*
 * Implements NavigationInicial with an initialization step that does no work and completes
 * immediately.
 */
using System.Threading;
using System.Threading.Tasks;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.XamarinForms.Navigations
{
    public sealed class NavigationInicialXamarinFormsNull : NavigationInicial
    {
        public NavigationInicialXamarinFormsNull()
        {
        }

        /// <summary>
        /// Returns an already finished task without reading the token, so a cancelled token still
        /// yields success rather than cancellation.
        /// </summary>
        public Task Inicializacao(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
    }
}
