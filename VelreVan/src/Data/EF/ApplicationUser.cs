/*
 * Identity user extended with the employee fields that the Dapper repositories read and write
 * directly as AspNetUsers columns.
 */
using Microsoft.AspNetCore.Identity;

namespace VelreVan.Data.EF
{
    public class ApplicationUser : IdentityUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int ProfessionID { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsAdmin { get; set; }
        public int Wage { get; set; }
    }
}
