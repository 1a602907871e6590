/*
 * Issues access tokens after OpenIddict hands validated token requests to Exchange. A password
 * grant is checked against the Identity user store and yields a token for that user, with the
 * Admin role only when the user's IsAdmin flag is set. The only other flow the server allows is
 * client credentials, which yields a token whose subject is the client ID and which always carries
 * the Admin role.
 */
using System.Security.Claims;
using System.Threading.Tasks;
using VelreVan.Data.EF;
using VelreVan.Helpers;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using OpenIddict.Abstractions;
using static OpenIddict.Abstractions.OpenIddictConstants;

namespace VelreVan.Controllers
{
    public class AuthorizationController : Controller
    {
        private readonly UserManager<ApplicationUser> _userManager;

        public AuthorizationController(UserManager<ApplicationUser> userManager)
        {
            _userManager = userManager;
        }

        [HttpPost("~/connect/token"), Produces("application/json")]
        public async Task<IActionResult> Exchange()
        {
            var request = HttpContext.GetOpenIddictServerRequest();
            // Name and Role are set as the identity's name and role claim types, so the role
            // claims added below are what the Admin role checks on other controllers see.
            var identity = new ClaimsIdentity(OpenIddictServerDefaults.AuthenticationScheme, Claims.Name, Claims.Role);

            if (request.IsPasswordGrantType())
            {
                var user = await _userManager.FindByNameAsync(request.Username);
                // An unknown user and a wrong password get the same Forbid response, so the two
                // cases look alike to the caller.
                if (user == null || !await _userManager.CheckPasswordAsync(user, request.Password))
                {
                    return Forbid(OpenIddictServerDefaults.AuthenticationScheme);
                }
                identity.SetClaim(Claims.Subject, user.Id).SetClaim(Claims.Name, user.UserName);
                if (user.IsAdmin)
                {
                    identity.AddClaim(Claims.Role, "Admin");
                }
            }
            else
            {
                // The web app signs its employees in itself and lets only admins do the admin's work.
                identity.SetClaim(Claims.Subject, request.ClientId).AddClaim(Claims.Role, "Admin");
            }

            // Every claim, including the role, is marked for the access token only, because claims
            // without a destination are not copied into issued tokens.
            identity.SetDestinations(claim => new[] { Destinations.AccessToken });
            return SignIn(new ClaimsPrincipal(identity), OpenIddictServerDefaults.AuthenticationScheme);
        }
    }
}
