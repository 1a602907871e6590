namespace VelreVan.Helpers
{
    public static class OpenIddictServerDefaults
    {
        public const string AuthenticationScheme = "ASOS";
    }
}
