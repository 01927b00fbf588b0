// Stand-in for the game server (the real server is not here): a small HTTP server on loopback that answers
// the six routes of PoserPacketManager.GetUri. Request and reply bodies are Base64 text of UTF-8 JSON.
// Users live in memory. Standing in for the purchase check it grants nothing: payloads are never paid
// and a user's item list stays empty. A missing field gets 400, an unknown user/payload/route 404.
// Standing in for the DLC server too: GET /dlc/<bundle name> answers the file of that name in DlcFolder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class LocalGameServer
    {
        class User
        {
            public string UserId;
            public int Platform;
            public readonly List<string> Items = new List<string>();
        }

        readonly Dictionary<string, User> usersByKey = new Dictionary<string, User>();
        readonly Dictionary<string, User> usersById = new Dictionary<string, User>();
        readonly Dictionary<string, string> payloads = new Dictionary<string, string>(); // developerPayload -> productid
        readonly object gate = new object();
        HttpListener listener;
        Thread thread;

        // Base URL without a trailing slash, e.g. http://127.0.0.1:PORT (set POSER_SERVER_URL to it).
        public string BaseUrl { get; private set; }

        // The DLC packs served by GET /dlc/<name>; default: the AssetBundles folder beside the program.
        public string DlcFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "AssetBundles");

        public string Start()
        {
            for (int attempt = 0; listener == null; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var l = new HttpListener();
                l.Prefixes.Add($"http://127.0.0.1:{port}/");
                try
                {
                    l.Start();
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    l.Close();
                    continue; // the port was taken meanwhile
                }
                listener = l;
                BaseUrl = $"http://127.0.0.1:{port}";
            }
            thread = new Thread(Serve) { IsBackground = true, Name = "GameServer stand-in" };
            thread.Start(listener);
            return BaseUrl;
        }

        public void Stop()
        {
            listener?.Close();
            thread?.Join(2000);
            listener = null;
            thread = null;
        }

        void Serve(object state)
        {
            var l = (HttpListener)state;
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = l.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return; // stopped
                }
                try
                {
                    Answer(ctx);
                }
                catch (Exception e) when (e is HttpListenerException || e is IOException)
                {
                    // the client went away
                }
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            if (ctx.Request.HttpMethod == "GET" && ctx.Request.Url.AbsolutePath.StartsWith("/dlc/"))
            {
                AnswerDlc(ctx, ctx.Request.Url.AbsolutePath.Substring(5));
                return;
            }
            int code;
            object body;
            JsonElement request = default;
            if (ctx.Request.HttpMethod == "POST")
            {
                string text = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                try
                {
                    using (var doc = JsonDocument.Parse(Convert.FromBase64String(text.Trim())))
                        request = doc.RootElement.Clone();
                }
                catch (Exception e) when (e is FormatException || e is JsonException)
                {
                }
            }
            if (ctx.Request.HttpMethod != "POST")
                (code, body) = (405, Error("POST only"));
            else if (request.ValueKind != JsonValueKind.Object)
                (code, body) = (400, Error("body is not Base64 JSON"));
            else
                lock (gate)
                    (code, body) = Route(ctx.Request.Url.AbsolutePath, request);

            byte[] bytes = Encoding.UTF8.GetBytes(Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(body)));
            ctx.Response.StatusCode = code;
            ctx.Response.ContentType = "text/plain";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        void AnswerDlc(HttpListenerContext ctx, string name)
        {
            string file = Path.Combine(DlcFolder, name);
            bool found = name.Length > 0 && name.IndexOfAny(new[] { '/', '\\' }) < 0 && !name.StartsWith(".") && File.Exists(file);
            byte[] bytes = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("no such pack");
            ctx.Response.StatusCode = found ? 200 : 404;
            ctx.Response.ContentType = found ? "application/octet-stream" : "text/plain";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        (int, object) Route(string path, JsonElement q)
        {
            string key, userId, product, payload;
            int platform;
            User user;
            switch (path)
            {
                case "/user/regist":
                    if (!Text(q, "userkey", out key) || !Number(q, "platformid", out platform))
                        return Missing();
                    if (!usersByKey.TryGetValue(key, out user))
                    {
                        user = new User { UserId = Guid.NewGuid().ToString("N"), Platform = platform };
                        usersByKey[key] = user;
                        usersById[user.UserId] = user;
                    }
                    return (200, new { status = "ok", data = user.UserId });

                case "/user/info":
                    if (!Text(q, "userkey", out key) || !Number(q, "platformid", out platform))
                        return Missing();
                    if (!usersByKey.TryGetValue(key, out user))
                        return (404, Error("unknown user"));
                    return (200, new
                    {
                        status = "ok",
                        data = new { userid = user.UserId, itemlist = new { items = user.Items }, platform = user.Platform },
                    });

                case "/googlepay/makepayload":
                    if (!Text(q, "productid", out product))
                        return Missing();
                    payload = Guid.NewGuid().ToString("N");
                    payloads[payload] = product;
                    return (200, new { status = "ok", developerPayload = payload });

                case "/googlepay/checkpayload":
                    if (!Text(q, "productid", out product) || !Text(q, "payload", out payload))
                        return Missing();
                    if (!KnownPayload(payload, product))
                        return (404, Error("unknown payload"));
                    return (200, new { status = "unpaid", data = "not paid" });

                case "/googlepay/requestitem":
                    if (!Text(q, "productid", out product) || !Text(q, "payload", out payload) || !Text(q, "token", out _)
                        || !Text(q, "userid", out userId) || !Number(q, "platformid", out platform))
                        return Missing();
                    if (!usersById.ContainsKey(userId))
                        return (404, Error("unknown user"));
                    if (!KnownPayload(payload, product))
                        return (404, Error("unknown payload"));
                    return (200, new { status = "unpaid" });

                case "/user/forced_update":
                    if (!Text(q, "userid", out userId) || !Number(q, "platformid", out platform)
                        || !q.TryGetProperty("itemlist", out JsonElement list) || list.ValueKind != JsonValueKind.Array)
                        return Missing();
                    if (!usersById.ContainsKey(userId))
                        return (404, Error("unknown user"));
                    return (200, new { status = "unpaid", data = "not paid" }); // no purchase record: nothing is granted

                default:
                    return (404, Error("unknown route"));
            }
        }

        bool KnownPayload(string payload, string product) =>
            payloads.TryGetValue(payload, out string p) && p == product;

        static bool Text(JsonElement q, string name, out string value)
        {
            value = q.TryGetProperty(name, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : null;
            return !string.IsNullOrEmpty(value);
        }

        static bool Number(JsonElement q, string name, out int value)
        {
            value = 0;
            return q.TryGetProperty(name, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out value);
        }

        static (int, object) Missing() => (400, Error("missing field"));

        static object Error(string message) => new { status = "error", data = message };
    }
}
