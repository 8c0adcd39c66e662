/*
 * Makes navigation controllers, either at once or asynchronously.
 */
using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    public interface NavigationControllerFactory
    {
        NavigationController Create();

        Task<NavigationController> CreateAsync();
    }
}
