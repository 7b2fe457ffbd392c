namespace DashConfig.Services
{
    using DashConfig.Models;
    using DashConfig.Repositories;
    using System.Threading.Tasks;

    // SKELETON: to be completed.
    public class AuthService
    {
        public AuthService(UserTokenRepository repository, string apiUrl, string apiKey) { }
        public UserTokenInfo CurrentToken { get; private set; }
        public bool IsTokenValid() { return false; }
        public Task RenewTokenAsync() { return Task.CompletedTask; }
        public void Logout() { }
    }
}
