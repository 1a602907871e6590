/*
 * Builds and starts the web service. Identity and OpenIddict share one Entity Framework context on
 * the SQLite database named by DefaultConnection, and the repositories reach the same file through
 * Dapper via a singleton connection factory. Before the pipeline starts, CreateSchema creates the
 * EF tables, then runs schema.sql, then registers the web app's confidential client if it is
 * missing. Protected controllers name the scheme Bearer, which forwards to validation against the
 * local OpenIddict server.
 */
using System.IO;
using Dapper;
using VelreVan.Data;
using VelreVan.Data.EF;
using VelreVan.Repository.Contract;
using VelreVan.Repository.EmployeeRepo;
using VelreVan.Service;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using OpenIddict.Abstractions;
using OpenIddict.Validation.AspNetCore;
using static OpenIddict.Abstractions.OpenIddictConstants;

namespace VelreVan
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var connectionString = builder.Configuration.GetConnectionString("DefaultConnection");

            builder.Services.AddDbContext<ApplicationDbContext>(options =>
            {
                options.UseSqlite(connectionString);
                // Adds OpenIddict's application, authorization, scope and token entities to the
                // same context, so EnsureCreated builds their tables too.
                options.UseOpenIddict();
            });
            builder.Services.AddIdentity<ApplicationUser, IdentityRole>()
                .AddEntityFrameworkStores<ApplicationDbContext>()
                .AddDefaultTokenProviders();

            builder.Services.AddOpenIddict()
                .AddCore(options => options.UseEntityFrameworkCore().UseDbContext<ApplicationDbContext>())
                .AddServer(options =>
                {
                    options.SetTokenEndpointUris("connect/token");
                    options.AllowPasswordFlow().AllowClientCredentialsFlow();
                    // Requests without a client_id are accepted, which is how password-grant calls
                    // arrive.
                    options.AcceptAnonymousClients();
                    // Ephemeral keys live only in memory, so tokens issued before a restart no
                    // longer validate after it.
                    options.AddEphemeralEncryptionKey().AddEphemeralSigningKey();
                    // Passthrough lets OpenIddict validate a token request and then hand it to
                    // AuthorizationController.Exchange to build the identity; without passthrough
                    // Exchange is never reached. Requests over plain HTTP are also accepted.
                    options.UseAspNetCore().EnableTokenEndpointPassthrough().DisableTransportSecurityRequirement();
                })
                .AddValidation(options =>
                {
                    options.UseLocalServer();
                    options.UseAspNetCore();
                });

            // The policy scheme makes the name Bearer used in the Authorize attributes resolve to
            // OpenIddict validation.
            builder.Services.AddAuthentication().AddPolicyScheme("Bearer", "Bearer",
                options => options.ForwardDefault = OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme);
            builder.Services.AddCors(options => options.AddPolicy("CorsPolicy",
                policy => policy.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader()));

            // One factory serves the whole app because it only holds the connection string; each
            // repository call still gets its own connection.
            builder.Services.AddSingleton<IDbConnectionFactory>(new SqliteConnectionFactory(connectionString));
            builder.Services.AddScoped<IContractRepository, SqlContractRepository>();
            builder.Services.AddScoped<IEmployeeRepository, EmployeeRepository>();
            builder.Services.AddScoped<IContractDetailProvider, ContractDetailProvider>();
            builder.Services.AddControllers();

            var app = builder.Build();
            // Runs before the app starts listening, so the first request already finds the tables
            // and the registered client.
            CreateSchema(app);

            app.UseCors("CorsPolicy");
            app.UseAuthentication();
            app.UseAuthorization();
            app.MapControllers();
            app.Run();
        }

        private static void CreateSchema(WebApplication app)
        {
            // A scope is needed because the DbContext and the OpenIddict managers are scoped
            // services.
            using (var scope = app.Services.CreateScope())
            {
                // EnsureCreated builds the Identity and OpenIddict tables only when the database
                // has none yet and never alters an existing schema.
                scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.EnsureCreated();

                using (var connection = scope.ServiceProvider.GetRequiredService<IDbConnectionFactory>().GetConnection())
                {
                    // schema.sql runs on every start, so its statements must tolerate tables that
                    // already exist.
                    connection.Execute(File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "Data", "schema.sql")));
                }

                var applications = scope.ServiceProvider.GetRequiredService<IOpenIddictApplicationManager>();
                var clientId = app.Configuration["WebApp:ClientId"];
                // The client is created only when its ID is not found, so restarts keep the
                // existing registration. Its permissions allow only the token endpoint with client
                // credentials, which Exchange turns into an Admin token.
                if (applications.FindByClientIdAsync(clientId).Result == null)
                {
                    applications.CreateAsync(new OpenIddictApplicationDescriptor
                    {
                        ClientId = clientId,
                        ClientSecret = app.Configuration["WebApp:ClientSecret"],
                        ClientType = ClientTypes.Confidential,
                        Permissions = { Permissions.Endpoints.Token, Permissions.GrantTypes.ClientCredentials }
                    }).AsTask().Wait();
                }
            }
        }
    }
}
