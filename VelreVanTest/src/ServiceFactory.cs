/*
 * Test helpers that drive the service over HTTP the way its clients do. Sign-in goes through the
 * real token endpoint: a registered employee gets a password-grant token, while WebApp gets a
 * client-credentials token with the client settings that CreateSchema registers at startup. The
 * static helpers create contracts, assign employees and log time through the controllers, and
 * throw on any non-success status, so a failing step stops the test at that call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VelreVan.Models.Contract;
using VelreVan.Models.Employee;

namespace VelreVanTest
{
    /// <summary>
    /// Starts the service through its own Program on a new SQLite file in the temp folder.
    /// </summary>
    public class ServiceFactory : WebApplicationFactory<VelreVan.Program>
    {
        /// <summary>
        /// Shared password for test registration and sign-in; it must pass Identity's password
        /// rules or Register returns 400.
        /// </summary>
        public const string Password = "Heslo123!";
        /// <summary>
        /// A new GUID per factory instance gives each test host its own database file.
        /// </summary>
        public readonly string DatabasePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Replaces DefaultConnection before Program reads it, so both the EF context and the
            // Dapper factory use this file.
            builder.UseSetting("ConnectionStrings:DefaultConnection", "Data Source=" + DatabasePath);
        }

        public HttpResponseMessage Register(string email, string password = Password)
        {
            return CreateClient().PostAsJsonAsync("api/Account/Register",
                new { Email = email, Password = password, FirstName = "Jan", LastName = "Novák" }).Result;
        }

        public HttpResponseMessage RequestToken(string email, string password)
        {
            return CreateClient().PostAsync("connect/token", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "password", ["username"] = email, ["password"] = password
            })).Result;
        }

        /// <summary>Registers a new employee and returns a client that carries the employee's bearer token.</summary>
        public HttpClient SignedIn(string email)
        {
            Register(email);
            return Bearer(RequestToken(email, Password));
        }

        /// <summary>A client with the web app's client-credentials token, which may do the admin's work.</summary>
        public HttpClient WebApp()
        {
            var settings = Services.GetRequiredService<IConfiguration>();
            return Bearer(CreateClient().PostAsync("connect/token", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "client_credentials", ["client_id"] = settings["WebApp:ClientId"], ["client_secret"] = settings["WebApp:ClientSecret"]
            })).Result);
        }

        public HttpClient Bearer(HttpResponseMessage tokenResponse)
        {
            // A failed token request has no access_token, so GetProperty throws here rather than
            // the test running unauthenticated.
            var token = tokenResponse.Content.ReadFromJsonAsync<JsonElement>().Result;
            var client = CreateClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.GetProperty("access_token").GetString());
            return client;
        }

        public static T Get<T>(HttpClient client, string uri)
        {
            return client.GetFromJsonAsync<T>(uri).Result;
        }

        public static int InsertContract(HttpClient client, string name)
        {
            client.PostAsJsonAsync("api/Contract", new Contract { Name = name, Price = 1000, DeadlineDate = DateTime.Today, EstimatedTime = 100 }).Result.EnsureSuccessStatusCode();
            // The POST returns no ID, so the contract is found again by name, and Single throws
            // unless exactly one contract has that name.
            return Get<List<Contract>>(client, "api/Contract").Single(x => x.Name == name).ContractID;
        }

        public static Employee EmployeeByEmail(HttpClient client, string email)
        {
            return Get<Employee>(client, "api/Employee/email=" + email);
        }

        /// <summary>
        /// A new address on every call, so Register never meets a duplicate user name.
        /// </summary>
        public static string NewEmail() => Guid.NewGuid().ToString("N") + "@firma.cz";

        /// <summary>Sets the employee's wage and assigns the employee a task on the contract.</summary>
        public static EmployeeTask Assign(HttpClient client, int contractID, Employee employee, int wage)
        {
            // The whole employee object is PUT back, so every other field is written as it was
            // read.
            employee.Wage = wage;
            client.PutAsJsonAsync("api/Employee", employee).Result.EnsureSuccessStatusCode();
            client.PutAsJsonAsync("api/EmployeeTask", new EmployeeTask { ContractID = contractID, EmployeeID = employee.Id, EstimatedTime = 40 }).Result.EnsureSuccessStatusCode();
            // Returns a task holding only its two keys, which is all AddTime needs to find the
            // task.
            return new EmployeeTask { ContractID = contractID, EmployeeID = employee.Id };
        }

        public static void AddTime(HttpClient client, EmployeeTask task, int spendTime, int percentState)
        {
            // The caller's object is changed in place, so reusing it overwrites the previous time
            // and percent.
            task.SpendTime = spendTime;
            task.PercentState = percentState;
            client.PostAsJsonAsync("api/EmployeeTask", task).Result.EnsureSuccessStatusCode();
        }
    }
}
