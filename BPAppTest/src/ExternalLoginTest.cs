/*
 * Tests external sign-in end to end. A separate sign-in server runs on a free port, the web app is
 * pointed at it, and a client that does not follow redirects plays the browser. SignInExternally
 * walks the OAuth round trip step by step. The test checks that the first visit shows the
 * confirmation form, that confirming creates the account once, and that a later visit signs
 * straight in.
 */
using System;
using System.Net.Http;
using System.Web;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;
using static BPAppTest.Servers;
using static VelreVanTest.ServiceFactory;

namespace BPAppTest
{
    public class ExternalLoginTest : IClassFixture<Servers>
    {
        private readonly Servers _servers;

        public ExternalLoginTest(Servers servers)
        {
            _servers = servers;
        }

        private static HttpResponseMessage Follow(HttpClient browser, HttpResponseMessage response)
        {
            // Follows each Location header with a GET until a response arrives without one.
            while (response.Headers.Location != null)
            {
                response = browser.GetAsync(response.Headers.Location.OriginalString).Result;
            }
            return response;
        }

        /// <summary>Goes the browser's way: the web app's button, the stand-in's e-mail form, back to the web app's callback.</summary>
        private static HttpResponseMessage SignInExternally(HttpClient browser, string email)
        {
            // The web app answers with a redirect to the provider's authorize URL, which carries
            // redirect_uri and state.
            var authorize = Post(browser, "/Account/ExternalLogin").Headers.Location;
            var query = HttpUtility.ParseQueryString(authorize.Query);
            // A plain client is used because the sign-in server listens on a real port, which the
            // in-memory test client cannot reach.
            var outside = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            Assert.Contains("name=\"email\"", outside.GetStringAsync(authorize).Result);
            // The e-mail is posted together with the same redirect_uri and state, and the answer
            // redirects back to the web app's callback.
            var callback = Post(outside, authorize.GetLeftPart(UriPartial.Path), ("redirect_uri", query["redirect_uri"]), ("state", query["state"]), ("email", email));
            // Only the path and query are replayed, so the in-memory client delivers the callback
            // to the web app. The state must match the correlation cookie set in the first step.
            return Follow(browser, browser.GetAsync(callback.Headers.Location.PathAndQuery).Result);
        }

        [Fact]
        public void ExternalLogin_MakesTheAccountFromTheConfirmationOnce_ThenSignsStraightIn()
        {
            using var signIn = new WebApplicationFactory<SignIn.Program>();
            var port = FreePort();
            signIn.UseKestrel(port);
            signIn.StartServer();
            // Overrides the authority so that the endpoints built at startup point at the sign-in
            // server.
            using var web = _servers.Web.WithWebHostBuilder(builder => builder.UseSetting("ExternalLogin:Authority", $"http://127.0.0.1:{port}/"));
            var browser = web.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            var email = NewEmail();

            Assert.Contains($"value=\"{email}\"", Html(SignInExternally(browser, email)));
            // An empty name is refused with the required-field error.
            Assert.Contains("The FirstName field is required.", Html(Post(browser, "/Account/ExternalLoginConfirmation", ("Email", email), ("FirstName", ""), ("LastName", ""))));
            var created = Post(browser, "/Account/ExternalLoginConfirmation", ("Email", email), ("FirstName", "Lucie"), ("LastName", "Černá"));
            // The redirect to the employee dashboard shows that the new account is not an admin.
            Assert.Equal("/employee/Employee/Index", created.Headers.Location.OriginalString);
            Assert.Equal("Černá", EmployeeByEmail(_servers.Api, email).LastName);

            Follow(browser, browser.GetAsync("/Account/Logout").Result);
            // The second external visit skips the confirmation form, and the dashboard shows the
            // names given when the account was created.
            Assert.Contains("Lucie Černá", Html(SignInExternally(browser, email)));
        }
    }
}
