namespace DashConfig.Services
{
    using System.Net.Http;
    using System.Threading.Tasks;

    // SKELETON: to be completed.
    public class ApiService
    {
        public ApiService(AuthService authService, string apiUrl, string apiKey) { }
        public Task<HttpResponseMessage> GetAsync(string path, bool auth) { throw new System.NotImplementedException(); }
        public Task<HttpResponseMessage> PostAsync(string path, object body, bool auth) { throw new System.NotImplementedException(); }
    }
}
