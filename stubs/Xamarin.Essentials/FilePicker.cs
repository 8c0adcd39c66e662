// Stand-in for Xamarin.Essentials' file picker on Android: prints the picker's title and the file
// types given for Android, then reads the picked paths from standard input, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FilePicker
    {
        /// <summary>
        /// Picks one file; an empty line cancels and gives null.
        /// </summary>
        public static Task<FileResult> PickAsync(PickOptions options = null)
        {
            Ask(options);

            var path = Console.ReadLine();
            return Task.FromResult(string.IsNullOrEmpty(path) ? null : new FileResult(Path.GetFullPath(path)));
        }

        /// <summary>
        /// Picks files until an empty line.
        /// </summary>
        public static Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null)
        {
            Ask(options);

            var results = new List<FileResult>();
            for (var path = Console.ReadLine(); !string.IsNullOrEmpty(path); path = Console.ReadLine())
                results.Add(new FileResult(Path.GetFullPath(path)));

            return Task.FromResult<IEnumerable<FileResult>>(results);
        }

        private static void Ask(PickOptions options)
        {
            Console.WriteLine(options?.PickerTitle);
            Console.WriteLine(string.Join(" ", options?.FileTypes?.Value ?? Array.Empty<string>()));
        }
    }
}
