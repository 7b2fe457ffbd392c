namespace DashConfig.Services
{
    using Newtonsoft.Json;
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// Calls to the remote API. Every call carries the API key; with auth it also carries the
    /// session's bearer token. Bodies go as JSON written by Newtonsoft, so the DTOs'
    /// [JsonProperty] names are used.
    /// </summary>
    public class ApiService
    {
        public const string API_KEY_HEADER = "X-API-Key";

        private static readonly HttpClient client = new HttpClient();

        private readonly AuthService _authService;
        private readonly Uri _baseUri;
        private readonly string _apiKey;

        public ApiService(AuthService authService, string apiUrl, string apiKey)
        {
            _authService = authService;
            _baseUri = new Uri(apiUrl);
            _apiKey = apiKey;
        }

        public Task<HttpResponseMessage> GetAsync(string path, bool auth)
        {
            return SendAsync(new HttpRequestMessage(HttpMethod.Get, new Uri(_baseUri, path)), auth);
        }

        public Task<HttpResponseMessage> PostAsync(string path, object body, bool auth)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(_baseUri, path))
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };
            return SendAsync(request, auth);
        }

        /// <summary>
        /// Without a session the call goes without a token, and the API answers 401.
        /// </summary>
        private Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, bool auth)
        {
            request.Headers.Add(API_KEY_HEADER, _apiKey);
            if (auth && _authService.CurrentToken != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _authService.CurrentToken.AccessToken);
            return client.SendAsync(request);
        }
    }
}
