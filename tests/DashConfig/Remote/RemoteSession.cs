using DashConfig.Repositories;
using DashConfig.Services;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Tests.DashConfig
{
    /// <summary>The API stand-in on a free port of 127.0.0.1, over its own copy of the shipped data,
    /// and the program's services joined as frmMainMDI joins them, over a temp SQLite file.</summary>
    public sealed class RemoteSession : IDisposable
    {
        public const string ApiKey = "YOUR_API_KEY";        // frmMainMDI.apiKey
        public const string DemoUserId = "3f1c9a52-7d4e-4b8a-9c2f-5e6d7a8b9c01";

        private readonly ApiServer.Server _server;
        public readonly string DataDir;
        public readonly string ApiUrl;
        public readonly RepositoryManager Repo;
        public AuthService Auth { get; private set; }
        public ApiService Api { get; private set; }
        public RemoteDataService Remote { get; private set; }

        public RemoteSession(int tokenLifetimeSeconds = 3600)
        {
            DataDir = Path.Combine(Path.GetTempPath(), "remote-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
            string shipped = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ApiServer.Server).Assembly.CodeBase).LocalPath), "data");
            foreach (var file in Directory.GetFiles(shipped, "*.json"))
                File.Copy(file, Path.Combine(DataDir, Path.GetFileName(file)));
            EditData("server.json", settings => settings["token_lifetime_seconds"] = tokenLifetimeSeconds);

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ApiUrl = "http://127.0.0.1:" + port;
            _server = new ApiServer.Server(ApiUrl + "/", DataDir, TextWriter.Null);
            _server.Start();

            Repo = new RepositoryManager(Path.Combine(DataDir, "dashconfig.db"));
            Restart();
        }

        /// <summary>The services built again over the same database, as at a new start of the program.</summary>
        public void Restart()
        {
            Auth = new AuthService(Repo.UserToken, ApiUrl, ApiKey);
            Api = new ApiService(Auth, ApiUrl, ApiKey);
            Remote = new RemoteDataService(Api, Repo.Circuit);
        }

        /// <summary>Changes a data file of the stand-in; it reads them on each request.</summary>
        public void EditData(string file, Action<JToken> edit)
        {
            string path = Path.Combine(DataDir, file);
            var data = JToken.Parse(File.ReadAllText(path));
            edit(data);
            File.WriteAllText(path, data.ToString());
        }

        public void Dispose()
        {
            _server.Dispose();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
