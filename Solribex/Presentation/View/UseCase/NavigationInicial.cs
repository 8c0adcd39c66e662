using System.Threading;
using System.Threading.Tasks;

namespace Solribex.Presentation.View.UseCase
{
    /// <summary>
    /// The navigation that the application runs at its start.
    /// </summary>
    public interface NavigationInicial
    {
        Task Inicializacao(CancellationToken cancellationToken);
    }
}
