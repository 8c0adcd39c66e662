using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solribex.Presentation.View.XamarinForms.Tests
{
    /// <summary>
    /// Types the given lines at standard input and keeps what is printed.
    /// </summary>
    internal static class Terminal
    {
        public static StringWriter Type(string lines)
        {
            var output = new StringWriter();
            Console.SetIn(new StringReader(lines));
            Console.SetOut(output);
            return output;
        }

        public static string[] Lines(this StringWriter output)
            => output.ToString().Split(Environment.NewLine);
    }
}
