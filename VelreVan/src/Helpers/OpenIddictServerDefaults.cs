/*
 * Re-exports the ASP.NET Core authentication scheme name of the OpenIddict server as a
 * compile-time constant.
 */
namespace VelreVan.Helpers
{
    public static class OpenIddictServerDefaults
    {
        public const string AuthenticationScheme = OpenIddict.Server.AspNetCore.OpenIddictServerAspNetCoreDefaults.AuthenticationScheme;
    }
}
