/*
 * Holds shared values and builds an Employee from a registration or external-login view model.
 * Both GetEmployeeForInsert overloads map the same way: the e-mail fills both UserName and Email,
 * the names are copied, and ProfessionID is set from DefaultProfessionID (3). An account from
 * either sign-up path therefore starts with the same profession.
 */
using BPApp.Models;
using BPApp.Models.AccountViewModels;
using BPApp.Models.EF;

namespace BPApp.Common
{
    public static class Constants
    {
        public static int DefaultProfessionID = 3;

        public const string ExternalLoginProvider = "SignIn";

        public static Employee GetEmployeeForInsert(ExternalLoginViewModel model)
        {
            Employee employee = new Employee();
            employee.UserName = model.Email;
            employee.Email = model.Email;
            employee.FirstName = model.FirstName;
            employee.LastName = model.LastName;
            employee.ProfessionID = Constants.DefaultProfessionID;

            return employee;
        }

        public static Employee GetEmployeeForInsert(RegisterViewModel model)
        {
            Employee employee = new Employee();
            employee.UserName = model.Email;
            employee.Email = model.Email;
            employee.FirstName = model.FirstName;
            employee.LastName = model.LastName;
            employee.ProfessionID = Constants.DefaultProfessionID;

            return employee;
        }
    }
}
