// Stand-in for the store's REST server (Configuration.WebApiAddress, by default
// http://store01.example/api/) and for the public postal-code service ViaCEP that CepApi asks,
// neither of which can be reached here. It answers, under /api/, every route that the clients of
// 004_JalrovoScannPriceXamarinService call, /ws/{cep}/json/ for CepApi and /vi/{id}/{file} for
// YouTube's thumbnails (a blank picture; the phone looks img.youtube.com up here), from seed.json and from
// what the app writes, kept in memory (Store.cs). It listens on 127.0.0.1:
//     dotnet run --project stubs/ScannPriceServer -- 5080
// then point the app at http://127.0.0.1:5080/api/, CepApi.BaseAddress at http://127.0.0.1:5080/ws/
// and the reachability checks (App.ReachableHost, NoConnectionViewModel.ReachableHost) at
// http://127.0.0.1:5080/, as the launcher does.
// Tests start it in-process with Server.Start(0), which picks a free port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ScannPriceServer
{
    /// <summary>
    /// Starts the server on the port given as the first argument (5080 when none) until Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var server = Server.Start(args.Length > 0 ? int.Parse(args[0]) : 5080))
            {
                Console.WriteLine("ScannPrice server: " + server.BaseAddress + " (CEP: " + server.CepAddress + "); Ctrl+C stops it.");
                server.WaitForShutdown();
            }
        }
    }

    /// <summary>
    /// The running server: its addresses and its Store, which tests in the same process can read.
    /// </summary>
    public sealed class Server : IDisposable
    {
        private readonly WebApplication _app;
        private readonly List<(string Verb, string[] Parts, Func<string[], JObject, object> Handle)> _routes = new List<(string, string[], Func<string[], JObject, object>)>();

        /// <summary>What the server holds: the seed and everything the app wrote.</summary>
        public Store Store { get; } = new Store();

        /// <summary>The address to give the app as WebApiAddress, e.g. http://127.0.0.1:5080/api/.</summary>
        public string BaseAddress { get; }

        /// <summary>The address to give CepApi.BaseAddress, e.g. http://127.0.0.1:5080/ws/.</summary>
        public string CepAddress { get; }

        private Server(int port)
        {
            Store.Routes((verb, path, handle) => _routes.Add((verb, path.ToLowerInvariant().Split('/'), handle)));
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            _app = builder.Build();
            _app.Run(Answer);
            _app.StartAsync().GetAwaiter().GetResult();
            var root = _app.Urls.First().TrimEnd('/') + "/";
            BaseAddress = root + "api/";
            CepAddress = root + "ws/";
        }

        /// <summary>Starts a server on 127.0.0.1 at the port; 0 picks a free one.</summary>
        public static Server Start(int port = 0) => new Server(port);

        public void WaitForShutdown() => _app.WaitForShutdownAsync().GetAwaiter().GetResult();

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_app).Dispose();
        }

        private async Task Answer(HttpContext context)
        {
            // The raw target keeps empty and percent-encoded segments as the client sent them.
            var path = context.Features.Get<IHttpRequestFeature>().RawTarget.Split('?')[0].Substring(1);
            var segments = (path.EndsWith("/") ? path.Substring(0, path.Length - 1) : path).Split('/').Select(Uri.UnescapeDataString).ToArray();
            var text = await new StreamReader(context.Request.Body).ReadToEndAsync();
            Reply reply;
            try
            {
                var body = text.Trim().Length == 0 ? new JObject() : JToken.Parse(text) as JObject ?? new JObject { ["Items"] = JToken.Parse(text) };
                var route = _routes.Where(r => string.Equals(r.Verb, context.Request.Method, StringComparison.OrdinalIgnoreCase) && r.Parts.Length == segments.Length
                        && r.Parts.Select((p, i) => p == "{}" || p == segments[i].ToLowerInvariant()).All(m => m))
                    .OrderByDescending(r => r.Parts.Count(p => p != "{}")).FirstOrDefault();
                if (route.Handle == null)
                {
                    throw new HttpError(404);
                }

                var args = route.Parts.Select((p, i) => p == "{}" ? segments[i] : null).Where(a => a != null).ToArray();
                lock (Store)
                {
                    var result = route.Handle(args, body);
                    reply = result as Reply ?? new Reply(200, "application/json", JsonConvert.SerializeObject(result));
                }
            }
            catch (HttpError e)
            {
                reply = new Reply(e.Code, "text/plain", "");
            }
            catch (Exception e) when (e is JsonException || e is ArgumentException || e is InvalidCastException || e is FormatException)
            {
                reply = new Reply(400, "text/plain", e.Message);
            }

            context.Response.StatusCode = reply.Code;
            context.Response.ContentType = reply.Type + "; charset=utf-8";
            if (reply.Bytes != null)
            {
                await context.Response.Body.WriteAsync(reply.Bytes, 0, reply.Bytes.Length);
            }
            else
            {
                await context.Response.WriteAsync(reply.Text);
            }
        }
    }

    /// <summary>
    /// An answer other than 200 with JSON: a status code, plain text, or an image.
    /// </summary>
    internal sealed class Reply
    {
        public Reply(int code, string type, string text)
        {
            Code = code;
            Type = type;
            Text = text;
        }

        public Reply(string type, byte[] bytes) : this(200, type, null)
        {
            Bytes = bytes;
        }

        public int Code { get; }
        public string Type { get; }
        public string Text { get; }
        public byte[] Bytes { get; }
    }

    /// <summary>
    /// Thrown by a route to answer with a status code (404 not found, 409 conflict, 403 refused…).
    /// </summary>
    internal sealed class HttpError : Exception
    {
        public HttpError(int code)
        {
            Code = code;
        }

        public int Code { get; }
    }
}
