/*
 * Asks the user for a shapefile in two picker steps, first the .shp file and then the .dbf file,
 * and returns the two opened read streams as a pair. Both pickers use the same platform setup: a
 * single extension on UWP, iOS and macOS, and no type strings on Android. Cancelling the first
 * pick returns (null, null) at once. Cancelling the second pick closes the .shp stream first, then
 * returns (null, null).
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Solribex.Presentation.View.XamarinForms
{
    public class XamarinFormsOpenShapeFileDialog : OpenShapeFileDialog
    {
        public async Task<(Stream shpStream,Stream dbfStream)> OpenShapeFileAsync()
        {
            // Android gets an empty list here, so the shp extension filter is given only for UWP,
            // iOS and macOS.
            var fileTypes = new FilePickerFileType(
                new[] { (DevicePlatform.UWP, new[] { "shp" }),
                    (DevicePlatform.iOS, new[] { "shp" }),
                    (DevicePlatform.macOS, new[] { "shp" }),
                    (DevicePlatform.Android, Array.Empty<string>())
                }
                .ToDictionary(x => x.Item1, x => x.Item2.AsEnumerable()));

            var fileResult = await FilePicker.PickAsync(new PickOptions
            {
                PickerTitle = Messages.OpenShapeFileDialog_Title,
                FileTypes = fileTypes
            }).WithSync();

            if (fileResult == null)
                return (null, null);

            var shpStream = await fileResult.OpenReadAsync().WithSync();

            // The .dbf picker is shown only after the .shp stream has opened. A null stream skips
            // it and falls through to (null, null).
            if (shpStream != null)
            {
                fileTypes = new FilePickerFileType(
                    new[] { (DevicePlatform.UWP, new[] { "dbf" }),
                        (DevicePlatform.iOS, new[] { "dbf" }),
                        (DevicePlatform.macOS, new[] { "dbf" }),
                        (DevicePlatform.Android, Array.Empty<string>())
                    }
                    .ToDictionary(x => x.Item1, x => x.Item2.AsEnumerable()));

                fileResult = await FilePicker.PickAsync(new PickOptions
                {
                    PickerTitle = Messages.OpenDbfFileDialog_Title,
                    FileTypes = fileTypes
                }).WithSync();

                // If the second pick is cancelled, shpStream is closed as it is not returned to
                // the caller.
                if (fileResult == null)
                {
                    shpStream.Dispose();
                    return (null, null);
                }

                // When this stream opens too, both streams go to the caller, who then owns and
                // must dispose them.
                var dbfStream = await fileResult.OpenReadAsync().WithSync();

                if (dbfStream != null)
                    return (shpStream, dbfStream);
            }

            return (null, null);
        }
    }
}
