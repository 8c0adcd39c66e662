// Stand-in for Xamarin.Essentials on Android: the file types that a pick allows, per platform.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Essentials
{
    public class FilePickerFileType
    {
        private readonly IDictionary<DevicePlatform, IEnumerable<string>> fileTypes;

        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
            this.fileTypes = fileTypes;
        }

        /// <summary>
        /// The file types given for Android, the platform this stand-in stands for.
        /// </summary>
        internal IEnumerable<string> Value
            => this.fileTypes.TryGetValue(DevicePlatform.Android, out var types) ? types : Enumerable.Empty<string>();
    }
}
