/*
 * Builds and runs the web app. It registers an SQLite-backed Identity store for Employee accounts,
 * an OAuth external login, an "Admin" authorization policy, the app's services, and MVC
 * controllers with views. Authentication runs before authorization in the pipeline so that the
 * policy sees the signed-in user.
 */
using BPApp.Areas.Admin;
using BPApp.Areas.Admin.Services;
using BPApp.Areas.Employee.Service;
using BPApp.Common;
using BPApp.Models;
using BPApp.Models.EF;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text.Json;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BPApp
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);

            // The connection string comes from configuration; Servers overrides it so the app uses
            // the service's database file.
            builder.Services.AddDbContext<ApplicationDbContext>(options =>
                options.UseSqlite(builder.Configuration.GetConnectionString("DefaultConnection")));
            builder.Services.AddIdentity<Employee, IdentityRole>()
                .AddEntityFrameworkStores<ApplicationDbContext>();
            builder.Services.AddAuthentication().AddOAuth(Constants.ExternalLoginProvider, options =>
            {
                var authority = builder.Configuration["ExternalLogin:Authority"];
                options.ClientId = builder.Configuration["ExternalLogin:ClientId"];
                options.ClientSecret = builder.Configuration["ExternalLogin:ClientSecret"];
                options.AuthorizationEndpoint = authority + "authorize";
                options.TokenEndpoint = authority + "token";
                options.UserInformationEndpoint = authority + "userinfo";
                // The OAuth handler answers this path itself, exchanges the code, and then
                // redirects to the URL stored in the authentication properties.
                options.CallbackPath = "/signin-external";
                // Lets the correlation cookie work over plain HTTP as well as HTTPS, following the
                // request's scheme.
                options.CorrelationCookie.SecurePolicy = CookieSecurePolicy.SameAsRequest;
                // Maps the userinfo keys sub and email to the claims that AccountController reads.
                options.ClaimActions.MapJsonKey(ClaimTypes.NameIdentifier, "sub");
                options.ClaimActions.MapJsonKey(ClaimTypes.Email, "email");
                // The generic OAuth handler does not load user information by itself. This event
                // calls the userinfo endpoint with the access token and runs the claim mappings on
                // the JSON root.
                options.Events.OnCreatingTicket = async context =>
                {
                    var request = new HttpRequestMessage(HttpMethod.Get, context.Options.UserInformationEndpoint);
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", context.AccessToken);
                    var response = await context.Backchannel.SendAsync(request);
                    context.RunClaimActions(JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement);
                };
            });

            // The user is loaded again from the store on every check, and the check passes only
            // when the stored IsAdmin is true; a missing user gives null and fails. With endpoint
            // routing, the resource is the HttpContext.
            builder.Services.AddAuthorization(options => options.AddPolicy("Admin", policy => policy.RequireAssertion(async context =>
                (await ((HttpContext)context.Resource).RequestServices.GetRequiredService<UserManager<Employee>>().GetUserAsync(context.User))?.IsAdmin == true)));

            // One data provider instance is shared for the app's lifetime, while the admin and
            // employee services are created per request.
            builder.Services.AddSingleton<IServiceDataProvider, ServiceDataProvider>();
            builder.Services.AddScoped<IAdminService, AdminService>();
            builder.Services.AddScoped<IEmployeeService, EmployeeService>();
            builder.Services.AddControllersWithViews();

            var app = builder.Build();

            app.UseAuthentication();
            app.UseAuthorization();
            // An empty path opens Account/Login. The template has no id segment, so action
            // parameters come from the query string or the form.
            app.MapControllerRoute("default", "{controller=Account}/{action=Login}");
            app.Run();
        }
    }
}
