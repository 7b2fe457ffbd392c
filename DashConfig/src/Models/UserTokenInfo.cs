/*
 * Holds a user id, name, access token and that token's expiration as plain settable properties.
 */
using System;

namespace DashConfig.Models
{
    public class UserTokenInfo
    {
        public Guid UserId { get; set; }
        public string AccessToken { get; set; }
        public DateTime Expiration { get; set; }
        public string Username { get; set; }
    }
}
