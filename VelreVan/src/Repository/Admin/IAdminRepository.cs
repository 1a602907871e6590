/*
 * Contract for admin-side management of employees, who are identified by string ids.
 */
using System.Collections.Generic;
using VelreVan.Models.Employee;

namespace VelreVan.Repository.Admin
{
    public interface IAdminRepository
    {
        List<Employee> GetAllEmployees();
        void ChangeUserState(string EmployeeID);

        void DeleteEmployee(string employeeID);

    }
}
