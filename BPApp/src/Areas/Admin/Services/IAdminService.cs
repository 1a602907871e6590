/*
 * Admin operations used by AdminController: reading and changing employees, reading and writing
 * contracts, and querying contract tasks and details. AdminService implements each one by
 * forwarding it to IServiceDataProvider.
 */
using BPApp.Areas.Admin.Models;
using BPApp.Areas.Employee.Models;
using BPApp.Models;
using BPApp.Models.EF;
using System.Collections.Generic;

namespace BPApp.Areas.Admin.Services
{
    public interface IAdminService
    {        
        List<BPApp.Models.Employee> GetAllEmployees();
        List<Contract> GetAllContracts();

        void DeleteEmployee(string employeeID);
        BPApp.Models.Employee GetEmployee(string employeeID);
        List<Profession> GetProfessions();
        /// <summary>
        /// Inverts the current enabled flag rather than setting a given value.
        /// </summary>
        void ChangeUserState(string employeeID);
        void UpdateEmployee(BPApp.Models.Employee employee);

        Contract GetContractByID(int id);
        void InsertContract(Contract contract);
        void UpdateContract(Contract contract);

        List<ContractTask> GetContractTasks(int contractID);
        ContractDetail GetContractDetail(int contractID);
        void InsertEmployeeTask(EmployeeTask task);
    }
}
