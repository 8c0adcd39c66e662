// Stand-in for Xamarin.Essentials on Android: the file types that a pick allows, per platform.
using System;
using System.Collections.Generic;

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
        /// The file types given for Android, the platform this stand-in stands for; a map without
        /// Android is not supported there.
        /// </summary>
        internal IEnumerable<string> Value
            => this.fileTypes.TryGetValue(DevicePlatform.Android, out var types)
                ? types
                : throw new PlatformNotSupportedException("No file types are given for Android.");
    }
}
