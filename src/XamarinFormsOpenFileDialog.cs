/*
 * Lets the user pick one or several files through the Xamarin.Essentials file picker and opens
 * each picked file for reading. The optional filter list is turned into per-platform file types.
 * The picker is then shown in single or multiple mode, and each non-null result is opened and
 * stored under its full path. Files are opened one at a time, so a failure partway through leaves
 * the earlier streams for the catch block to close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Solribex.Presentation.View.XamarinForms
{
    public class XamarinFormsOpenFileDialog : OpenFileDialog
    {
        private bool multipleSelect;
        private IEnumerable<string> filterTypes;

        public bool MultipleSelect => multipleSelect;
        public IEnumerable<string> FilterTypes => filterTypes;

        /// <summary>
        /// Keys are full paths and values are open streams the caller must dispose. A cancelled
        /// pick yields an empty dictionary, and picking the same path twice would throw on the
        /// duplicate key, after closing the streams already opened.
        /// </summary>
        public async Task<Dictionary<string, Stream>> OpenAsync(bool multipleSelect, IEnumerable<string> filterTypes)
        {
            // These are stored so that the MultipleSelect and FilterTypes properties report the
            // options of the latest call, and MultipleSelect then chooses the picker mode below.
            this.multipleSelect = multipleSelect;
            this.filterTypes = filterTypes;

            // UWP, iOS and macOS get the filter strings unchanged. Android gets each one prefixed
            // with "application/octet-stream/" unless it already starts with that text, ignoring
            // case. For example, "pdf" becomes "application/octet-stream/pdf".
            FilePickerFileType fileTypes;
            // With no filter, no file types are passed, so the picker applies no type
            // restriction.
            if (this.filterTypes != null)
                fileTypes = new FilePickerFileType(
                    new Dictionary<DevicePlatform, IEnumerable<string>>
                    {
                        {DevicePlatform.UWP, filterTypes.ToArray()},
                        {DevicePlatform.iOS, filterTypes.ToArray()},
                        {DevicePlatform.macOS, filterTypes.ToArray()},
                        {DevicePlatform.Android, filterTypes
                            .Select(filterType=> filterType.StartsWith("application/octet-stream/", StringComparison.OrdinalIgnoreCase)
                                ? filterType
                                : $"application/octet-stream/{filterType}")
                        },
                    });
            else
                fileTypes = null;

            FileResult[] fileResults;
            if (MultipleSelect)
            {
                var fileResultsEnumerable = await FilePicker.PickMultipleAsync(new PickOptions
                {
                    PickerTitle = Messages.OpenFileDialog_Title,
                    FileTypes = fileTypes
                }).WithSync();

                fileResults = fileResultsEnumerable.ToArray();
            }
            else
            {
                var fileResult = await FilePicker.PickAsync(new PickOptions
                {
                    PickerTitle = Messages.OpenFileDialog_Title,
                    FileTypes = fileTypes
                }).WithSync();

                // A cancelled single pick gives a null result, so the array holds one null entry
                // that the loop skips.
                fileResults = new[] { fileResult };
            }

            var streamDictionary = new Dictionary<string, Stream>();
            try
            {
                foreach (var fileResult in fileResults)
                {
                    if (fileResult == null) continue;

                    // Each stream is added as soon as it is opened, so the catch block can find
                    // every stream opened so far.
                    streamDictionary.Add(
                        fileResult.FullPath,
                        await fileResult.OpenReadAsync().WithSync());
                }
            }
            catch
            {
                // Once the exception propagates the caller gets no dictionary, so streams opened
                // so far are closed here. The bare throw keeps the original exception and stack
                // trace.
                foreach (var stream in streamDictionary.Values)
                    stream?.Dispose();
                throw;
            }

            return streamDictionary;
        }
    }
}
