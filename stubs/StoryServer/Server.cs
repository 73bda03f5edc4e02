// Stand-in for the story, file and score servers that the scripts name: one HTTP/1.1 server on
// 127.0.0.1 and a free port. The host's proxy setting sends every address to it, so requests
// arrive in absolute form. Each request prints one line: server METHOD PATH [BODY] and its X- headers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace StoryServer
{
    /// <summary>
    /// Serves HTTP on the loopback address and handles each accepted connection on its own task,
    /// one request per connection: it reads a request line, headers and a body of Content-Length
    /// bytes, then answers with Connection: close. Every request prints a log line first. Route
    /// then answers the story lookup with Story wrapped in JSON, stores a numeric score body in
    /// today's list, or returns today's scores sorted. Any other request gets a file from the files
    /// folder or a 404. The scores list is locked because requests run concurrently.
    /// </summary>
    public class Server
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly List<KeyValuePair<DateTime, int>> scores = new List<KeyValuePair<DateTime, int>>();
        readonly string folder = Path.Combine(AppContext.BaseDirectory, "StoryServer");

        /// <summary>The story that the story routes serve: story.xml unless a test hands another; with none they are not found.</summary>
        public string Story;

        public Server()
        {
            Story = File.ReadAllText(Path.Combine(folder, "story.xml"));
            listener.Start();
            Task.Run(Accept);
        }

        public string Url { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/"; } }

        async Task Accept()
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                string[] request = ReadLine(stream).Split(' ');
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
                    headers[line.Substring(0, line.IndexOf(':'))] = line.Substring(line.IndexOf(':') + 1).Trim();
                if (headers.TryGetValue("Expect", out string expect) && expect == "100-continue")
                    Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                var body = new byte[headers.TryGetValue("Content-Length", out string length) ? int.Parse(length) : 0];
                for (int read = 0; read < body.Length; )
                    read += stream.Read(body, read, body.Length - read);
                string method = request[0], path = new Uri(new Uri(Url), request[1]).AbsolutePath, text = Encoding.UTF8.GetString(body);
                Console.WriteLine(string.Join(" ", new[] { "server", method, path, text }
                    .Concat(headers.Where(h => h.Key.StartsWith("X-", StringComparison.OrdinalIgnoreCase)).Select(h => h.Key + "=" + h.Value))
                    .Where(s => s.Length > 0)));
                int status = 200;
                byte[] answer = Route(method, path.Trim('/').Split('/'), text, ref status);
                Write(stream, "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(answer, 0, answer.Length);
            }
        }

        byte[] Route(string method, string[] p, string body, ref int status)
        {
            string json;
            if (method == "GET" && Story != null && (string.Join("/", p) == "v2/kira/story/find/all" || string.Join("/", p) == "v2/story/find/all"))
                json = JsonSerializer.Serialize(new { Data = "", data = new[] { new { xml = Story, content = Story, extra = "", level = 1, storyId = "1" } } });
            else if (method == "POST" && p.Length == 5 && p[0] == "v2" && p[1] == "game" && p[3] == "save")
            {
                int score;
                if (int.TryParse(body, out score))
                {
                    lock (scores)
                        scores.Add(new KeyValuePair<DateTime, int>(DateTime.Today, score));
                    json = JsonSerializer.Serialize(new { state = 200, message = "", data = "" });
                }
                else
                    json = JsonSerializer.Serialize(new { state = 400, message = "the score is not a number", data = "" });
            }
            else if (method == "GET" && p.Length == 6 && p[0] == "v2" && p[1] == "game" && string.Join("/", p.Skip(3)) == "get/day/rank")
            {
                lock (scores)
                    json = JsonSerializer.Serialize(new { state = 200, message = "", data = scores.Where(s => s.Key == DateTime.Today).Select(s => s.Value).OrderBy(s => s).Select(s => s.ToString()).ToArray() });
            }
            else
            {
                string file = Path.Combine(folder, "files", Uri.UnescapeDataString(string.Join("/", p)));
                if (method == "GET" && File.Exists(file))
                    return File.ReadAllBytes(file);
                status = 404;
                return new byte[0];
            }
            return Encoding.UTF8.GetBytes(json);
        }

        static string ReadLine(Stream stream)
        {
            var line = new List<byte>();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
                if (b != '\r')
                    line.Add((byte)b);
            return Encoding.UTF8.GetString(line.ToArray());
        }

        static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
