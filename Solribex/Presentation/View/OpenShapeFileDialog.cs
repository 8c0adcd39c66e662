/*
 * Picks a shapefile's .shp and .dbf; the tests expect two nulls when the pick is cancelled.
 */
using System.IO;
using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    public interface OpenShapeFileDialog
    {
        Task<(Stream shpStream, Stream dbfStream)> OpenShapeFileAsync();
    }
}
