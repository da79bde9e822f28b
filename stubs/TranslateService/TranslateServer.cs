// Stand-in for the web translation service that TALLALIA's GoogleTranslateService calls, which
// can't be reached here: written from that call. A small HTTP server on 127.0.0.1 that requests
// reach as their proxy; it answers /translate_a/t?...&text=...&sl=en&tl=fr, in the origin or the
// absolute form, translating word by word from English to French with the list below.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace TranslateService
{
    public class TranslateServer : IDisposable
    {
        private static readonly Dictionary<string, string> Words = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "a", "un" }, { "and", "et" }, { "closed", "fermée" }, { "door", "porte" }, { "found", "trouvé" },
            { "friend", "ami" }, { "gold", "or" }, { "hello", "bonjour" }, { "house", "maison" }, { "is", "est" },
            { "key", "clé" }, { "my", "mon" }, { "open", "ouverte" }, { "sword", "épée" }, { "the", "le" },
            { "welcome", "bienvenue" }, { "world", "monde" }, { "you", "vous" },
        };

        private readonly TcpListener _listener;

        /// <summary>Listens on 127.0.0.1 at the port, any free one for 0.</summary>
        public TranslateServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        /// <summary>Word by word; a word not in the list stays as it is.</summary>
        public static string Translate(string text)
        {
            return Regex.Replace(text, @"\p{L}+", word =>
            {
                string french;
                if (!Words.TryGetValue(word.Value, out french))
                    return word.Value;
                return char.IsUpper(word.Value[0]) ? char.ToUpper(french[0]) + french.Substring(1) : french;
            });
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = _listener.AcceptTcpClient())
                        Answer(client.GetStream());
                }
            }
            catch (SocketException)
            {
                // Stopped.
            }
        }

        private static void Answer(NetworkStream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] requestLine = (reader.ReadLine() ?? string.Empty).Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }

            string target = requestLine.Length > 1 ? requestLine[1] : "/";
            var uri = new Uri(new Uri("http://127.0.0.1/"), target);
            string status = "404 Not Found", body = string.Empty;
            if (uri.AbsolutePath == "/translate_a/t")
            {
                // Only text is read: sl and tl are ignored, and the answer always comes from this
                // English-to-French list, whereas the real service translates between the
                // languages the request names.
                string text = HttpUtility.ParseQueryString(uri.Query)["text"] ?? string.Empty;
                status = "200 OK";
                body = "{\"sentences\":[{\"trans\":" + Json(Translate(text)) + ",\"orig\":" + Json(text) + "}]}";
            }

            byte[] content = Encoding.UTF8.GetBytes(body);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " +
                content.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(content, 0, content.Length);
        }

        private static string Json(string value)
        {
            var builder = new StringBuilder("\"");
            foreach (char c in value)
            {
                if (c == '"' || c == '\\')
                    builder.Append('\\').Append(c);
                else if (c < ' ')
                    builder.AppendFormat("\\u{0:x4}", (int)c);
                else
                    builder.Append(c);
            }
            return builder.Append('"').ToString();
        }
    }
}
