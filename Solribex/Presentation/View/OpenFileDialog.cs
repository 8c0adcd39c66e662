/*
 * Picks one or more files and gives the open stream of each, keyed by its path.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    public interface OpenFileDialog
    {
        Task<Dictionary<string, Stream>> OpenAsync(bool multipleSelect, IEnumerable<string> filterTypes);
    }
}
