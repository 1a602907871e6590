/*
 * The external sign-in confirmation form. All three fields are required, and Email must have an
 * e-mail address format.
 */
using System.ComponentModel.DataAnnotations;

namespace BPApp.Models.AccountViewModels
{
    public class ExternalLoginViewModel
    {
        [Required, EmailAddress]
        public string Email { get; set; }
        [Required]
        public string FirstName { get; set; }
        [Required]
        public string LastName { get; set; }
    }
}
