/*
 * A shared fixture that starts the service, points the web app's configuration at it, and offers
 * helpers for form posts, HTML reading, free ports and registered browser sessions. xUnit builds
 * it once per test class through IClassFixture and disposes it afterwards. The tests in a class
 * therefore share the servers and keep their data apart with new e-mails.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using VelreVanTest;

namespace BPAppTest
{
    /// <summary>
    /// The real service on a free loopback port, and the web app started through its own Program
    /// against it, both on one new SQLite file.
    /// </summary>
    public class Servers : IDisposable
    {
        public readonly ServiceFactory Service = new ServiceFactory();
        public readonly WebApplicationFactory<BPApp.Program> Web;
        public readonly string ServiceURI;
        public readonly HttpClient Api;

        public Servers()
        {
            var port = FreePort();
            Service.UseKestrel(port);
            Service.StartServer();
            ServiceURI = $"http://127.0.0.1:{port}/";
            Api = Service.WebApp();
            // Both the connection string and the service URIs are overridden, so the web app reads
            // and writes the service's own database file.
            Web = new WebApplicationFactory<BPApp.Program>().WithWebHostBuilder(builder => builder
                .UseSetting("ConnectionStrings:DefaultConnection", "Data Source=" + Service.DatabasePath)
                .UseSetting("WebService:baseURI", ServiceURI + "api/")
                .UseSetting("WebService:tokenURI", ServiceURI + "connect/token"));
        }

        /// <summary>Registers a new employee through the web app's form; the returned client keeps the sign-in cookie.</summary>
        public HttpClient Browser(string email)
        {
            var browser = Web.CreateClient();
            Post(browser, "/Account/Register", ("Email", email), ("Password", ServiceFactory.Password), ("FirstName", "Eva"), ("LastName", "Malá"));
            return browser;
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port, which is read back and then released.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static HttpResponseMessage Post(HttpClient client, string uri, params (string Name, string Value)[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            foreach (var field in fields)
            {
                form.Add(new KeyValuePair<string, string>(field.Name, field.Value));
            }
            // The fields are sent URL-encoded in the given order, as a browser form would send
            // them, and the call blocks until the response arrives.
            return client.PostAsync(uri, new FormUrlEncodedContent(form)).Result;
        }

        public static string Html(HttpResponseMessage response)
        {
            // Fails on a status that is not a success, then decodes HTML entities so that
            // assertions can use accented letters directly.
            return WebUtility.HtmlDecode(response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
        }

        public void Dispose()
        {
            // The web app is disposed before the service whose URIs it uses.
            Web.Dispose();
            Service.Dispose();
        }
    }
}
