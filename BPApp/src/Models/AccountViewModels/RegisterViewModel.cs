/*
 * The registration form bound by AccountController.Register. Every field is required, Email is
 * checked for address format, and Password is marked for a password input.
 */
using System.ComponentModel.DataAnnotations;

namespace BPApp.Models.AccountViewModels
{
    public class RegisterViewModel
    {
        [Required, EmailAddress]
        public string Email { get; set; }
        [Required, DataType(DataType.Password)]
        public string Password { get; set; }
        [Required]
        public string FirstName { get; set; }
        [Required]
        public string LastName { get; set; }
    }
}
