// Stand-in for the web translation service that TALLALIA's GoogleTranslateService calls: starts
// TranslateServer on 127.0.0.1 at the port given (8088 by default) until the process is ended.
using System;
using System.Threading;

namespace TranslateService
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            using (var server = new TranslateServer(args.Length > 0 ? int.Parse(args[0]) : 8088))
            {
                Console.WriteLine("Translate stand-in listening on 127.0.0.1:{0}", server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
