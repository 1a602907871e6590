/*
 * Handles sign-in, registration, external OAuth sign-in and sign-out for Employee accounts through
 * ASP.NET Core Identity's UserManager and SignInManager. Every successful path ends in
 * RedirectToDashboard, which looks the employee up by e-mail and sends admins to the Admin area
 * and everyone else to the Employee area. External sign-in takes three steps: ExternalLogin
 * challenges the provider, ExternalLoginCallback signs in an already linked account or shows the
 * confirmation form, and ExternalLoginConfirmation creates the account and links the login.
 * Validation and Identity errors are shown on the same view through ModelState.
 */
using System.Security.Claims;
using System.Threading.Tasks;
using BPApp.Common;
using BPApp.Models;
using BPApp.Models.AccountViewModels;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;

namespace BPApp.Controllers
{
    public class AccountController : Controller
    {
        private readonly UserManager<Employee> _userManager;
        private readonly SignInManager<Employee> _signInManager;
        private readonly IServiceDataProvider _serviceDataProvider;

        public AccountController(UserManager<Employee> userManager, SignInManager<Employee> signInManager, IServiceDataProvider serviceDataProvider)
        {
            _userManager = userManager;
            _signInManager = signInManager;
            _serviceDataProvider = serviceDataProvider;
        }

        [HttpGet]
        public IActionResult Login()
        {
            return View();
        }

        [HttpPost]
        public async Task<IActionResult> Login(string email, string password)
        {
            // Null form values become empty strings, and the e-mail is passed as the user name.
            // The two false arguments give a non-persistent cookie and no lockout on failure.
            var result = await _signInManager.PasswordSignInAsync(email ?? "", password ?? "", false, false);
            if (!result.Succeeded)
            {
                // The empty key attaches the message to the whole form rather than to one field.
                ModelState.AddModelError("", "Nesprávný e-mail nebo heslo.");
                return View();
            }
            return RedirectToDashboard(email);
        }

        [HttpGet]
        public IActionResult Register()
        {
            return View();
        }

        [HttpPost]
        public async Task<IActionResult> Register(RegisterViewModel model)
        {
            if (ModelState.IsValid)
            {
                // Constants.GetEmployeeForInsert builds the Employee from the form, and
                // CreateAsync stores it with its password.
                var employee = Constants.GetEmployeeForInsert(model);
                var result = await _userManager.CreateAsync(employee, model.Password);
                if (result.Succeeded)
                {
                    // Signs the new account in at once with a session cookie, so registration
                    // lands directly on the dashboard.
                    await _signInManager.SignInAsync(employee, false);
                    return RedirectToDashboard(model.Email);
                }
                // Each Identity error, for example a rejected password, is added to the form's
                // messages.
                foreach (var error in result.Errors)
                {
                    ModelState.AddModelError("", error.Description);
                }
            }
            return View(model);
        }

        [HttpPost]
        public IActionResult ExternalLogin()
        {
            // The properties name the provider and the action to return to once the OAuth
            // middleware has handled its callback path.
            var properties = _signInManager.ConfigureExternalAuthenticationProperties(Constants.ExternalLoginProvider, Url.Action("ExternalLoginCallback"));
            // Challenge makes the OAuth handler redirect the browser to the provider's
            // authorization endpoint.
            return Challenge(properties, Constants.ExternalLoginProvider);
        }

        public async Task<IActionResult> ExternalLoginCallback()
        {
            // The result is null when no external sign-in is pending, for example when the
            // callback is opened directly.
            var info = await _signInManager.GetExternalLoginInfoAsync();
            if (info == null)
            {
                return RedirectToAction("Login");
            }
            // This claim comes from the userinfo mapping set up at startup.
            var email = info.Principal.FindFirstValue(ClaimTypes.Email);
            // This succeeds only when this provider key is already linked to an account.
            var result = await _signInManager.ExternalLoginSignInAsync(info.LoginProvider, info.ProviderKey, false);
            if (result.Succeeded)
            {
                return RedirectToDashboard(email);
            }
            // An unlinked external user gets the confirmation form with the e-mail prefilled and
            // the names left to enter.
            return View("ExternalLogin", new ExternalLoginViewModel { Email = email });
        }

        [HttpPost]
        public async Task<IActionResult> ExternalLoginConfirmation(ExternalLoginViewModel model)
        {
            // The external login info is read again because this is a new request. Without it
            // there is nothing to link, so the user goes back to login.
            var info = await _signInManager.GetExternalLoginInfoAsync();
            if (info == null)
            {
                return RedirectToAction("Login");
            }
            if (ModelState.IsValid)
            {
                var employee = Constants.GetEmployeeForInsert(model);
                // The account is created without a password, so signing in to it depends on the
                // linked external login.
                var result = await _userManager.CreateAsync(employee);
                if (result.Succeeded)
                {
                    // The link is tried only when creation succeeded. If either step fails, the
                    // errors of the step that failed are shown.
                    result = await _userManager.AddLoginAsync(employee, info);
                }
                if (result.Succeeded)
                {
                    await _signInManager.SignInAsync(employee, false);
                    return RedirectToDashboard(model.Email);
                }
                foreach (var error in result.Errors)
                {
                    ModelState.AddModelError("", error.Description);
                }
            }
            // Shows the confirmation form again with the values entered.
            return View("ExternalLogin", model);
        }

        public async Task<IActionResult> Logout()
        {
            await _signInManager.SignOutAsync();
            return RedirectToAction("Login");
        }

        /// <summary>
        /// Chooses the dashboard from the IsAdmin flag stored by the data provider, so a change to
        /// the flag takes effect at the next sign-in. The area route values are needed because both
        /// target controllers live in areas.
        /// </summary>
        private IActionResult RedirectToDashboard(string email)
        {
            return _serviceDataProvider.GetEmployeeByEmail(email).IsAdmin
                ? RedirectToAction("Index", "Admin", new { area = "Admin" })
                : RedirectToAction("Index", "Employee", new { area = "Employee" });
        }
    }
}
