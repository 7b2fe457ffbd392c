/*
 * Exercises login, logout, circuit sync, device telemetry and token renewal against a local API
 * server. Each test uses a fresh RemoteSession, with its own data copy, port and SQLite file. Each
 * test checks what the service calls return and also what the repositories stored. Restart
 * rebuilds the services over the same database, which is how the tests show what survives a new
 * start of the program.
 */
using DashConfig.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Tests.DashConfig
{
    /// <summary>The remote jobs through AuthService, ApiService and RemoteDataService against the
    /// API stand-in, then the rules of the session.</summary>
    public class RemoteTests
    {
        [Fact]
        public async Task LoginStoresTokenAndKeepsTheSession()
        {
            using (var s = new RemoteSession())
            {
                // LoginAsync returns true and stores a token whose user id is the demo user's.
                Assert.True(await s.Auth.LoginAsync("demo", "demo"));
                Assert.True(s.Auth.IsTokenValid());
                Assert.Equal(Guid.Parse(RemoteSession.DemoUserId), s.Auth.CurrentToken.UserId);

                // The services are rebuilt over the same database. The token is still valid after
                // this, so it was reloaded from storage and not kept in memory.
                s.Restart();
                Assert.True(s.Auth.IsTokenValid());
                Assert.Equal("demo", s.Auth.CurrentToken.Username);

                // Signing in as another user: the next start restores that user.
                Assert.True(await s.Auth.LoginAsync("piloto", "vuelta2024"));
                s.Restart();
                Assert.Equal("piloto", s.Auth.CurrentToken.Username);
            }
        }

        [Fact]
        public async Task LogoutClearsTheStoredToken()
        {
            using (var s = new RemoteSession())
            {
                await s.Auth.LoginAsync("demo", "demo");
                s.Auth.Logout();
                Assert.False(s.Auth.IsTokenValid());
                // Logging out also removes the stored token, so a restart would come up without a
                // session.
                Assert.Null(s.Repo.UserToken.LoadLastToken());
            }
        }

        [Fact]
        public async Task SyncFillsCircuitsAndReferencesAndDropsARemovedCircuit()
        {
            using (var s = new RemoteSession())
            {
                await s.Auth.LoginAsync("demo", "demo");
                Assert.True(await s.Remote.SyncCircuitsAsync());
                var circuits = s.Repo.Circuit.GetAllCircuits().OrderBy(c => c.Id).ToList();
                // The shipped data holds circuits 1 to 3, and the sync copies all three into the
                // repository.
                Assert.Equal(new[] { 1, 2, 3 }, circuits.Select(c => c.Id));
                Assert.Equal(48, circuits[0].LatitudesArray.Length);     // the track of the per-id call
                Assert.Equal(48, circuits[0].LongitudesArray.Length);
                Assert.Contains(s.Repo.Circuit.GetCircuitReferences(3), r => r.Name == "Corte-Vuelta");

                // Circuit 3 is removed from the server's data between the two syncs.
                s.EditData("circuits.json", list => list.First(c => (int)c["id"] == 3).Remove());
                Assert.True(await s.Remote.SyncCircuitsAsync());
                // The second sync drops circuit 3 from the repository, together with its
                // references.
                Assert.Equal(new[] { 1, 2 }, s.Repo.Circuit.GetAllCircuits().Select(c => c.Id).OrderBy(id => id));
                Assert.Empty(s.Repo.Circuit.GetCircuitReferences(3));
            }
        }

        [Fact]
        public async Task TelemetryIsAcceptedWithoutSessionAndLogged()
        {
            using (var s = new RemoteSession())
            {
                var telemetry = new DeviceTelemetryDto
                {
                    Serial = "AD000001", Type = "ADD", FirmwareVersion = "5.00", ApplicationName = "DashConfig",
                    Modules = new List<DeviceModuleDto> { new DeviceModuleDto { Code = 0, Name = "GPS", Status = "Habilitado" } },
                    ReportedAt = DateTime.UtcNow
                };
                // No login happens first; the telemetry call succeeds without a session.
                Assert.True(await s.Remote.SendDeviceTelemetryAsync(telemetry));
                // Single requires that the log has exactly one line. The JSON follows the first
                // space of that line.
                var logged = JObject.Parse(File.ReadAllLines(Path.Combine(s.DataDir, "telemetry.log")).Single().Split(new[] { ' ' }, 2)[1]);
                Assert.Equal("AD000001", (string)logged["serial"]);
                Assert.Equal("GPS", (string)logged["modules"][0]["name"]);
            }
        }

        [Fact]
        public async Task WrongPasswordIsRefused()
        {
            using (var s = new RemoteSession())
            {
                // A refused login returns false and leaves no token in memory or in the database.
                Assert.False(await s.Auth.LoginAsync("demo", "otra"));
                Assert.Null(s.Auth.CurrentToken);
                Assert.Null(s.Repo.UserToken.LoadLastToken());
            }
        }

        [Fact]
        public async Task SyncAndDeviceClockFailWithoutASession()
        {
            using (var s = new RemoteSession())
            {
                // Without a login, the sync reports failure and the device clock request returns
                // null.
                Assert.False(await s.Remote.SyncCircuitsAsync());
                Assert.Null(await s.Remote.GetDeviceRtcAsync("AdDash", "AD000001"));
            }
        }

        [Fact]
        public async Task ExpiredTokenIsRenewed()
        {
            // The server issues tokens that last 2 seconds, so the 2.5-second sleep below is
            // enough to outlive one.
            using (var s = new RemoteSession(tokenLifetimeSeconds: 2))
            {
                await s.Auth.LoginAsync("demo", "demo");
                string old = s.Auth.CurrentToken.AccessToken;
                Thread.Sleep(2500);
                Assert.False(s.Auth.IsTokenValid());
                // The request is sent with the expired token and the server refuses it with 401.
                Assert.Equal(HttpStatusCode.Unauthorized, (await s.Api.GetAsync("/api/v1/circuits", true)).StatusCode);

                await s.Auth.RenewTokenAsync();
                Assert.True(s.Auth.IsTokenValid());
                Assert.NotEqual(old, s.Auth.CurrentToken.AccessToken);
                // The renewed token replaces the stored one, so a restart would load the new
                // token.
                Assert.Equal(s.Auth.CurrentToken.AccessToken, s.Repo.UserToken.LoadLastToken().AccessToken);
                Assert.Equal(HttpStatusCode.OK, (await s.Api.GetAsync("/api/v1/circuits", true)).StatusCode);
            }
        }
    }
}
