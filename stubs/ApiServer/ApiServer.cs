// Stand-in for the vendor's remote API, which can't be had here. It serves the calls DashConfig's
// AuthService, ApiService and RemoteDataService make: sign-in and token renewal, circuits and their
// reference points, the device clock and device telemetry. Users, circuits and settings (API key,
// token secret and lifetime) are read from the data folder on each request (users.json,
// circuits.json, server.json); telemetry is logged to the console and appended to telemetry.log there.
// Every call needs the X-API-Key header; all but sign-in and telemetry need a bearer token.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ApiServer
{
    public class Server : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _dataDir;
        private readonly object _logLock = new object();
        private readonly TextWriter _console;

        public Server(string prefix, string dataDir, TextWriter console = null)
        {
            _dataDir = dataDir;
            _console = console ?? Console.Out;
            _listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(Listen);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch (Exception) { return; }   // listener closed
                _ = Task.Run(() => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            int status;
            JToken answer;
            try
            {
                (status, answer) = Route(req);
            }
            catch (JsonException)
            {
                (status, answer) = Fail(400, "invalid JSON body");
            }
            catch (Exception ex)
            {
                (status, answer) = Fail(500, ex.Message);
            }
            _console.WriteLine($"{DateTime.Now:HH:mm:ss} {req.HttpMethod} {req.Url.AbsolutePath} {status}");

            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        private (int, JToken) Route(HttpListenerRequest req)
        {
            var settings = (JObject)Load("server.json");
            if (req.Headers["X-API-Key"] != (string)settings["api_key"])
                return Fail(401, "invalid API key");

            string method = req.HttpMethod;
            string path = req.Url.AbsolutePath.TrimEnd('/');
            string[] parts = path.Split('/');    // "", "api", "v1", ...

            if (method == "POST" && path == "/api/v1/auth/login")
                return Login(ReadBody(req), settings);
            if (method == "POST" && path == "/api/v1/device-telemetry")
                return Telemetry(ReadBody(req));

            // Renewal takes an expired token as long as it is genuine; every other call needs a
            // token that has not expired.
            if (method == "POST" && path == "/api/v1/auth/renew")
            {
                var owner = TokenUser(req, settings, true);
                return owner == null ? Fail(401, "invalid token") : (200, Token(owner, settings));
            }
            if (TokenUser(req, settings, false) == null)
                return Fail(401, "missing, invalid or expired token");

            if (method == "POST" && path == "/api/v1/devices/rtc")
                return Rtc(ReadBody(req));

            if (method == "GET" && parts.Length >= 4 && path.StartsWith("/api/v1/circuits"))
            {
                var circuits = ((JArray)Load("circuits.json")).OfType<JObject>().ToList();
                if (parts.Length == 4)
                {
                    // The list carries no track and no references: those come per circuit.
                    var list = new JArray(circuits.Select(c =>
                    {
                        var item = (JObject)c.DeepClone();
                        foreach (var field in new[] { "latitudes", "longitudes", "cogs", "references" })
                            item.Remove(field);
                        return item;
                    }));
                    return (200, list);
                }
                var circuit = int.TryParse(parts[4], out int id) ? circuits.FirstOrDefault(c => (int)c["id"] == id) : null;
                if (circuit == null)
                    return Fail(404, "no such circuit");
                if (parts.Length == 5)
                {
                    var full = (JObject)circuit.DeepClone();
                    full.Remove("references");
                    return (200, full);
                }
                if (parts.Length == 6 && parts[5] == "references")
                    return (200, circuit["references"] ?? new JArray());
            }
            return Fail(404, "no such call");
        }

        private (int, JToken) Login(JObject body, JObject settings)
        {
            var user = Users().FirstOrDefault(u =>
                string.Equals((string)u["username"], (string)body["username"], StringComparison.OrdinalIgnoreCase) &&
                (string)u["password"] == (string)body["password"]);
            if (user == null)
                return Fail(401, "wrong user or password");
            return (200, Token(user, settings));
        }

        /// <summary>
        /// The token is "base64(user id|expiry|nonce).signature", signed with HMAC-SHA256 and the
        /// secret of server.json, so tokens outlive a restart of the server.
        /// </summary>
        private static JObject Token(JObject user, JObject settings)
        {
            long expiry = DateTimeOffset.UtcNow.AddSeconds((double)settings["token_lifetime_seconds"]).ToUnixTimeSeconds();
            string payload = (string)user["id"] + "|" + expiry + "|" + Guid.NewGuid().ToString("N").Substring(0, 8);
            return new JObject
            {
                ["user_id"] = user["id"],
                ["username"] = user["username"],
                ["access_token"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(payload)) + "." + Sign(payload, settings),
                ["expiration"] = DateTimeOffset.FromUnixTimeSeconds(expiry).UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ")
            };
        }

        /// <summary>The user a bearer token was issued to, or null when the token is missing,
        /// forged, expired (unless allowed) or its user no longer exists.</summary>
        private JObject TokenUser(HttpListenerRequest req, JObject settings, bool allowExpired)
        {
            string header = req.Headers["Authorization"];
            if (header == null || !header.StartsWith("Bearer "))
                return null;
            string[] token = header.Substring(7).Split('.');
            if (token.Length != 2)
                return null;
            string payload;
            try { payload = Encoding.UTF8.GetString(Convert.FromBase64String(token[0])); }
            catch (FormatException) { return null; }
            if (Sign(payload, settings) != token[1])
                return null;
            string[] fields = payload.Split('|');
            if (!allowExpired && DateTimeOffset.FromUnixTimeSeconds(long.Parse(fields[1])) < DateTimeOffset.UtcNow)
                return null;
            return Users().FirstOrDefault(u => (string)u["id"] == fields[0]);
        }

        private static string Sign(string payload, JObject settings)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes((string)settings["token_secret"])))
                return Hex(hmac.ComputeHash(Encoding.UTF8.GetBytes(payload)));
        }

        /// <summary>
        /// 16 bytes: the current time in Unix milliseconds (8 bytes, big-endian) and the first 8
        /// bytes of a SHA-256 of model, serial and that time. The emulated device sets its clock from it.
        /// </summary>
        private static (int, JToken) Rtc(JObject body)
        {
            string model = (string)body["model"], serial = (string)body["serial"];
            if (string.IsNullOrEmpty(model) || string.IsNullOrEmpty(serial))
                return Fail(400, "model and serial are required");
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            byte[] time = BitConverter.GetBytes(now);
            if (BitConverter.IsLittleEndian) Array.Reverse(time);
            byte[] hash;
            using (var sha = SHA256.Create())
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(model + "|" + serial + "|" + now));
            return (200, new JObject { ["rtc"] = Hex(time) + Hex(hash.Take(8).ToArray()) });
        }

        private (int, JToken) Telemetry(JObject body)
        {
            string serial = (string)body["serial"];
            if (string.IsNullOrEmpty(serial))
                return Fail(400, "serial is required");
            lock (_logLock)
                File.AppendAllText(Path.Combine(_dataDir, "telemetry.log"),
                    DateTime.UtcNow.ToString("o") + " " + body.ToString(Formatting.None) + Environment.NewLine);
            _console.WriteLine($"Telemetry: serial {serial}, type {body["type"]}, firmware {body["firmware_version"]}, " +
                $"board {body["board_name"]}, {(body["modules"] as JArray)?.Count ?? 0} modules");
            return (200, new JObject { ["status"] = "accepted" });
        }

        private JObject[] Users() => ((JArray)Load("users.json")).OfType<JObject>().ToArray();

        private JToken Load(string file) => JToken.Parse(File.ReadAllText(Path.Combine(_dataDir, file), Encoding.UTF8));

        private static JObject ReadBody(HttpListenerRequest req)
        {
            using (var reader = new StreamReader(req.InputStream, Encoding.UTF8))
                return JObject.Parse(reader.ReadToEnd());
        }

        private static (int, JToken) Fail(int status, string error) => (status, new JObject { ["error"] = error });

        private static string Hex(byte[] bytes) => BitConverter.ToString(bytes).Replace("-", "");
    }

    static class Program
    {
        /// <summary>ApiServer.exe [prefix [data folder]]; by default http://127.0.0.1:5080/ and the
        /// data folder beside the program. Runs until Ctrl+C or the process is ended.</summary>
        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            string dataDir = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            using (var server = new Server(prefix, dataDir))
            {
                server.Start();
                Console.WriteLine($"API stand-in listening on {prefix} (data: {dataDir})");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }
    }
}
