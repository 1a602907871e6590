/*
 * Exposes the JSON registration endpoint. The posted model is first checked against its data
 * annotations, then turned into an ApplicationUser by Constants.GetEmployeeForInsert, then stored
 * through Identity's UserManager together with the given password.
 */
using System.Threading.Tasks;
using VelreVan.Common;
using VelreVan.Data.EF;
using VelreVan.ViewModels.AccountViewModels;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;

namespace VelreVan.Controllers
{
    [Produces("application/json")]
    [Route("api/Account")]
    [EnableCors("CorsPolicy")]
    public class AccountController : Controller
    {
        private readonly UserManager<ApplicationUser> _userManager;

        public AccountController(UserManager<ApplicationUser> userManager)
        {
            _userManager = userManager;
        }

        [HttpPost("Register")]
        public async Task<IActionResult> Register([FromBody]RegisterViewModel model)
        {
            // Annotation failures on RegisterViewModel, such as a missing or malformed Email, stop
            // the request here before any user is created.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Identity's validators run inside CreateAsync, so a duplicate user name or a weak
            // password comes back as result errors and is returned as a 400 body.
            var result = await _userManager.CreateAsync(Constants.GetEmployeeForInsert(model), model.Password);
            if (!result.Succeeded)
            {
                return BadRequest(result.Errors);
            }
            return Ok();
        }
    }
}
