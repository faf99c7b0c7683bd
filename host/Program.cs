using System;
using System.IO;

namespace Host
{
    /// <summary>
    /// The start: does what Unity's player and the Android activity do. Each line on standard input
    /// is one action (see README); each call that reaches the activity is printed.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(Path.GetTempPath(), "tryon-host");
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--data") data = args[i + 1];
            var app = new HostApp();
            app.Start(data);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!app.Do(line)) break;
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
                {
                    Console.Error.WriteLine("bad action: " + e.Message);
                }
            }
            return 0;
        }
    }
}
