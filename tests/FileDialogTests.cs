/*
 * Tests the file dialogs against a console file picker. Each test writes temporary files and types
 * their paths through Terminal.Type, whose result gives the printed lines. It then checks the
 * prompts and the bytes read back from the returned streams.
 */
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Solribex.Presentation.View.XamarinForms.Tests
{
    public class FileDialogTests
    {
        /// <summary>
        /// Writes the bytes to a randomly named file in the temp folder with the given extension,
        /// so no two tests share a path.
        /// </summary>
        private static string File(string extension, params byte[] bytes)
        {
            var path = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), extension));
            System.IO.File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// Reads the stream to its end and disposes it, so the file is no longer held open.
        /// </summary>
        private static byte[] Read(Stream stream)
        {
            using (stream)
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        [Fact]
        public async Task OpenAsyncGivesEveryPickedFile()
        {
            var first = File("shp", 1, 2);
            var second = File("dbf", 3);
            // Two paths and then an empty line, which ends a multiple pick.
            var output = Terminal.Type($"{first}\n{second}\n\n");

            var files = await new XamarinFormsOpenFileDialog().OpenAsync(true, new[] { "shp", "application/octet-stream/dbf" });

            // A bare "shp" is printed as application/octet-stream/shp, while an entry that already
            // has that prefix is printed unchanged.
            Assert.Equal(new[] { "Choose file", "application/octet-stream/shp application/octet-stream/dbf" }, output.Lines()[..2]);
            // The keys are the picked paths, in the order they were picked.
            Assert.Equal(new[] { first, second }, files.Keys);
            Assert.Equal(new byte[] { 1, 2 }, Read(files[first]));
            Assert.Equal(new byte[] { 3 }, Read(files[second]));
        }

        [Fact]
        public async Task ACancelledSinglePickGivesNoFile()
        {
            // An empty line cancels a single pick; the result is an empty dictionary, not null.
            Terminal.Type("\n");

            Assert.Empty(await new XamarinFormsOpenFileDialog().OpenAsync(false, null));
        }

        [Fact]
        public async Task OpenShapeFileAsyncGivesTheShpAndTheDbf()
        {
            var shp = File("shp", 1);
            var dbf = File("dbf", 2);
            var output = Terminal.Type($"{shp}\n{dbf}\n");

            var (shpStream, dbfStream) = await new XamarinFormsOpenShapeFileDialog().OpenShapeFileAsync();

            Assert.Equal(new byte[] { 1 }, Read(shpStream));
            Assert.Equal(new byte[] { 2 }, Read(dbfStream));
            // Each pick prints its title and then an empty line, since no file types are listed.
            Assert.Equal(new[] { "Open SHP file", "", "Open DBF file", "" }, output.Lines()[..4]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task ACancelledShapeFilePickGivesNoStreams(bool atTheSecondPick)
        {
            var shp = File("shp", 1);
            // A cancel at the first pick, or one right after a .shp was picked, must give two
            // nulls either way.
            Terminal.Type(atTheSecondPick ? shp + "\n\n" : "\n");

            var (shpStream, dbfStream) = await new XamarinFormsOpenShapeFileDialog().OpenShapeFileAsync();

            Assert.Null(shpStream);
            Assert.Null(dbfStream);
            // The .shp file is left closed: no stream still holds it.
            System.IO.File.Open(shp, FileMode.Open, FileAccess.Read, FileShare.None).Dispose();
        }
    }
}
