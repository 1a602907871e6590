/*
 * Builds the ApplicationUser for a new registration, using the email as both user name and email
 * and giving every new user the same default profession.
 */
using VelreVan.Data.EF;
using VelreVan.ViewModels.AccountViewModels;

namespace VelreVan.Common
{
    public static class Constants
    {
        public static ApplicationUser GetEmployeeForInsert(RegisterViewModel model )
        {
            return new ApplicationUser()
            {
                UserName = model.Email,
                Email = model.Email,
                FirstName = model.FirstName,
                LastName = model.LastName,
                ProfessionID = DefaultProfessionID
            };
        }

        /// <summary>
        /// This is read on each call, so changing it affects only users built afterwards.
        /// </summary>
        public static int DefaultProfessionID = 3;
    }
}
