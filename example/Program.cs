using System;

namespace DRAVEVIO.DTM500.Example
{
    // The frame's part: starts the library with the stand-ins of stubs/ (filled by issue #7)
    internal static class Program
    {
        private static int Main(string[] args)
        {
            Console.WriteLine("DTM500 example: not yet written");
            return 0;
        }
    }
}
