// Stand-in for the app's own server. It answers on 127.0.0.1 from data files:
//   GET  /PATH            data/PATH.json, .xml, .txt or data/PATH as it is (the query string is not read): the API's answers,
//                         and the app's web pages (data/pages/*.html: share, rate, feedback, privacy, about, help, ...)
//   GET  /audio/..., /PATH.mp3  the audio file data/audio/... (reciter/surah.mp3, alafasy/surah/ayah.mp3) or data/PATH.mp3
//                    (azkaar audio) as it is, 404 for any other name
//   POST /PATH            records the body on standard output; /api/actions answers the ids of the actions posted
// Usage: dotnet run --project stubs/Server -- [--port 5080] [--data DIR]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 5080;
            string data = Path.Combine(AppContext.BaseDirectory, "data");
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--data") data = args[++i];
            }
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"listening on http://127.0.0.1:{port}/");
            while (true)
            {
                var context = listener.GetContext();
                try { Answer(context, data); }
                catch (Exception ex) { Console.WriteLine("error: " + ex.Message); }
                finally { context.Response.Close(); }
            }
        }

        static void Answer(HttpListenerContext context, string data)
        {
            var request = context.Request;
            var response = context.Response;
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath.Trim('/'));
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery);

            if (request.HttpMethod == "POST")
            {
                string body = new StreamReader(request.InputStream).ReadToEnd();
                Console.WriteLine(body);
                // the ids of the records posted (a list of actions), as strings
                var ids = body.TrimStart().StartsWith("[") ? Newtonsoft.Json.Linq.JArray.Parse(body).OfType<Newtonsoft.Json.Linq.JObject>()
                    .Select(a => (string)a.GetValue("Id", StringComparison.OrdinalIgnoreCase)).Where(id => id != null) : Enumerable.Empty<string>();
                Write(response, "application/json", Newtonsoft.Json.JsonConvert.SerializeObject(ids.ToArray()));
                return;
            }
            if (path.StartsWith("audio/") || path.EndsWith(".mp3"))
            {
                string audio = Path.GetFullPath(Path.Combine(data, path));
                if (audio.StartsWith(Path.GetFullPath(data)) && File.Exists(audio))
                {
                    response.ContentType = "audio/mpeg";
                    var bytes = File.ReadAllBytes(audio);
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                    response.StatusCode = 404;
                return;
            }
            foreach (var (ext, type) in new[] { (".json", "application/json"), (".xml", "text/xml"), (".txt", "text/plain"), ("", "text/html") })
            {
                string file = Path.GetFullPath(Path.Combine(data, path + ext));
                if (file.StartsWith(Path.GetFullPath(data)) && File.Exists(file))
                {
                    Write(response, type, File.ReadAllText(file));
                    return;
                }
            }
            response.StatusCode = 404;
        }

        static void Write(HttpListenerResponse response, string type, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.ContentType = type + "; charset=utf-8";
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
