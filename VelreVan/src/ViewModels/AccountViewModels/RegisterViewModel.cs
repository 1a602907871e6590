/*
 * Body of the registration request; its attributes drive the ModelState check in
 * AccountController.Register.
 */
using System.ComponentModel.DataAnnotations;

namespace VelreVan.ViewModels.AccountViewModels
{
    public class RegisterViewModel
    {
        [Required, EmailAddress]
        public string Email { get; set; }
        [Required]
        public string Password { get; set; }
        [Required]
        public string FirstName { get; set; }
        [Required]
        public string LastName { get; set; }
    }
}
