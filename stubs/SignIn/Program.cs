// Stand-in for the outside sign-in service behind the web app's external login: a tiny OAuth 2 server.
// Its authorize page asks for an e-mail address; the code, the token and the user information then hand
// back that address. Codes and tokens are kept in memory only.
using System;
using System.Collections.Concurrent;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace SignIn
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var app = WebApplication.Create(args);
            var codes = new ConcurrentDictionary<string, string>();
            var tokens = new ConcurrentDictionary<string, string>();

            app.MapGet("/authorize", (string redirect_uri, string state) => Results.Content(
                $"<form method=\"post\"><input type=\"hidden\" name=\"redirect_uri\" value=\"{WebUtility.HtmlEncode(redirect_uri)}\" />" +
                $"<input type=\"hidden\" name=\"state\" value=\"{WebUtility.HtmlEncode(state)}\" />" +
                "E-mail: <input name=\"email\" type=\"email\" /> <button type=\"submit\">Přihlásit</button></form>", "text/html; charset=utf-8"));

            app.MapPost("/authorize", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var code = Guid.NewGuid().ToString("N");
                codes[code] = form["email"];
                return Results.Redirect($"{form["redirect_uri"]}?code={code}&state={Uri.EscapeDataString(form["state"])}");
            });

            app.MapPost("/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (!codes.TryRemove(form["code"].ToString(), out var email))
                {
                    return Results.BadRequest(new { error = "invalid_grant" });
                }
                var token = Guid.NewGuid().ToString("N");
                tokens[token] = email;
                return Results.Json(new { access_token = token, token_type = "Bearer" });
            });

            app.MapGet("/userinfo", (HttpRequest request) =>
                tokens.TryGetValue(request.Headers.Authorization.ToString().Replace("Bearer ", ""), out var email)
                    ? Results.Json(new { sub = email, email })
                    : Results.Unauthorized());

            app.Run();
        }
    }
}
