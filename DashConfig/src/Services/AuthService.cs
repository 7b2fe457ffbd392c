namespace DashConfig.Services
{
    using DashConfig.Models;
    using DashConfig.Repositories;
    using log4net;
    using Newtonsoft.Json;
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// Session with the remote API: signs in, renews and drops the token, which is kept in the
    /// User table so a session outlives the program.
    /// </summary>
    public class AuthService
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly UserTokenRepository _repository;
        private readonly string _apiUrl;
        private readonly string _apiKey;

        public AuthService(UserTokenRepository repository, string apiUrl, string apiKey)
        {
            _repository = repository;
            _apiUrl = apiUrl;
            _apiKey = apiKey;
            CurrentToken = _repository.LoadLastToken();
        }

        /// <summary>
        /// The stored token, or null when nobody is signed in. It may have expired.
        /// </summary>
        public UserTokenInfo CurrentToken { get; private set; }

        public bool IsTokenValid()
        {
            return CurrentToken != null && CurrentToken.Expiration > DateTime.UtcNow;
        }

        /// <summary>
        /// True when the API accepted the user and password and the token was stored; false when
        /// it refused them. A connection failure throws.
        /// </summary>
        public async Task<bool> LoginAsync(string username, string password)
        {
            var request = NewRequest("/api/v1/auth/login");
            request.Content = new StringContent(JsonConvert.SerializeObject(new { username, password }), Encoding.UTF8, "application/json");
            return await SendTokenRequestAsync(request);
        }

        /// <summary>
        /// Exchanges the current token, even an expired one, for a new one. Failures are logged
        /// and leave the stored token as it was.
        /// </summary>
        public async Task RenewTokenAsync()
        {
            if (CurrentToken == null)
                return;
            try
            {
                var request = NewRequest("/api/v1/auth/renew");
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", CurrentToken.AccessToken);
                request.Content = new StringContent("", Encoding.UTF8, "application/json");
                if (!await SendTokenRequestAsync(request))
                    log.Warn("Token renewal refused");
            }
            catch (Exception ex)
            {
                log.Error("Error RenewTokenAsync", ex);
            }
        }

        public void Logout()
        {
            if (CurrentToken != null)
                _repository.DeleteToken(CurrentToken.UserId);
            CurrentToken = null;
        }

        private HttpRequestMessage NewRequest(string path)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(_apiUrl), path));
            request.Headers.Add(ApiService.API_KEY_HEADER, _apiKey);
            return request;
        }

        private async Task<bool> SendTokenRequestAsync(HttpRequestMessage request)
        {
            using (request)
            using (var response = await client.SendAsync(request))
            {
                if (!response.IsSuccessStatusCode)
                    return false;

                var token = JsonConvert.DeserializeObject<TokenResponse>(await response.Content.ReadAsStringAsync());
                var previous = CurrentToken;
                CurrentToken = new UserTokenInfo
                {
                    UserId = Guid.Parse(token.UserId),
                    AccessToken = token.AccessToken,
                    Expiration = token.Expiration.ToUniversalTime(),
                    Username = token.Username
                };
                // Signing in as another user replaces the stored session, so one user's token is
                // kept and restored at the next start.
                if (previous != null && previous.UserId != CurrentToken.UserId)
                    _repository.DeleteToken(previous.UserId);
                _repository.SaveToken(CurrentToken);
                return true;
            }
        }

        /// <summary>
        /// Answer of sign-in and renewal.
        /// </summary>
        private class TokenResponse
        {
            [JsonProperty("user_id")]
            public string UserId { get; set; }

            [JsonProperty("username")]
            public string Username { get; set; }

            [JsonProperty("access_token")]
            public string AccessToken { get; set; }

            [JsonProperty("expiration")]
            public DateTime Expiration { get; set; }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
