// Stand-in for the OAuth2 identity service the app signs in with: the token endpoint (password and
// refresh grants, client credentials as Basic auth) and userinfo. Users and clients come from
// users.json; tokens it hands out are kept in memory. It sends no product_code (licence) claim.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace QualeriaBackend
{
    public class Identity
    {
        private const int ExpiresIn = 3600;
        private readonly JsonArray _users;
        private readonly JsonArray _clients;
        private readonly ConcurrentDictionary<string, Grant> _accessTokens = new ConcurrentDictionary<string, Grant>();
        private readonly ConcurrentDictionary<string, Grant> _refreshTokens = new ConcurrentDictionary<string, Grant>();

        private record Grant(JsonObject User, string ClientId, DateTime Expires);

        public Identity(JsonNode registry)
        {
            _users = registry["Users"].AsArray();
            _clients = registry["Clients"].AsArray();
        }

        public void Map(WebApplication app)
        {
            app.MapPost("oauth/connect/token", (Delegate)Token);
            app.MapGet("oauth/connect/userinfo", (HttpContext context) =>
            {
                var user = User(context);
                if (user == null)
                    return Results.Unauthorized();
                return Results.Json(new JsonObject
                {
                    ["sub"] = (string)user["Sub"],
                    ["email"] = (string)user["Email"],
                    ["cid"] = (string)user["Cid"],
                    ["company_name"] = (string)user["CompanyName"],
                    ["name"] = (string)user["Name"]
                });
            });
        }

        /// <summary>
        /// The user whose unexpired access token the request carries as a Bearer token, else null.
        /// </summary>
        public JsonObject User(HttpContext context)
        {
            var token = Header(context, "Bearer");
            if (token != null && _accessTokens.TryGetValue(token, out var grant) && grant.Expires > DateTime.UtcNow)
                return grant.User;
            return null;
        }

        private async Task<IResult> Token(HttpContext context)
        {
            var basic = Header(context, "Basic");
            var credentials = basic == null ? new string[0] : Encoding.UTF8.GetString(Convert.FromBase64String(basic)).Split(':', 2);
            var clientId = credentials.Length == 2 && _clients.Any(c => (string)c["ClientId"] == credentials[0] && (string)c["ClientSecret"] == credentials[1])
                ? credentials[0] : null;
            if (clientId == null)
                return Error("invalid_client", "Unknown client or wrong client secret", StatusCodes.Status401Unauthorized);

            var form = await context.Request.ReadFormAsync();
            string username = form["username"], password = form["password"];
            JsonObject user;
            switch ((string)form["grant_type"])
            {
                case "password":
                    user = _users.Select(u => u.AsObject()).FirstOrDefault(u => (string)u["Username"] == username && (string)u["Password"] == password);
                    if (user == null)
                        return Error("invalid_grant", "Wrong user name or password");
                    break;
                case "refresh_token":
                    if (!_refreshTokens.TryRemove((string)form["refresh_token"] ?? "", out var grant) || grant.ClientId != clientId)
                        return Error("invalid_grant", "Unknown or used refresh token");
                    user = grant.User;
                    break;
                default:
                    return Error("unsupported_grant_type", "Only the password and refresh_token grants are served");
            }

            var accessToken = Guid.NewGuid().ToString("N");
            var refreshToken = Guid.NewGuid().ToString("N");
            _accessTokens[accessToken] = new Grant(user, clientId, DateTime.UtcNow.AddSeconds(ExpiresIn));
            _refreshTokens[refreshToken] = new Grant(user, clientId, DateTime.MaxValue);
            return Results.Json(new JsonObject
            {
                ["access_token"] = accessToken,
                ["expires_in"] = ExpiresIn,
                ["refresh_token"] = refreshToken,
                ["token_type"] = "Bearer"
            });
        }

        private static string Header(HttpContext context, string scheme)
        {
            return AuthenticationHeaderValue.TryParse(context.Request.Headers.Authorization, out var value) && value.Scheme == scheme
                ? value.Parameter : null;
        }

        private static IResult Error(string error, string description, int status = StatusCodes.Status400BadRequest)
        {
            return Results.Json(new JsonObject { ["error"] = error, ["error_description"] = description }, statusCode: status);
        }
    }
}
