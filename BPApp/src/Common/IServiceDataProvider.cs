/*
 * Data-access contract behind both AdminService and EmployeeService. It covers employees,
 * professions, contracts, contract details and tasks, task assignment, and per-task time entries.
 * Both services forward to it, so each of its methods defines the behaviour of the matching
 * service method.
 */
using BPApp.Areas.Admin.Models;
using BPApp.Areas.Employee.Models;
using BPApp.Models.EF;
using System.Collections.Generic;

namespace BPApp.Common
{
    public interface IServiceDataProvider
    {
        List<Models.Employee> GetAllEmployees();
        List<Contract> GetAllContracts();
        void DeleteEmployee(string employeeID);
        Models.Employee GetEmployee(string employeeID);
        List<Profession> GetProfessions();
        Contract GetContractByID(int id);
        void UpdateEmployee(Models.Employee employee);
        void InsertContract(Contract contract);
        void UpdateContract(Contract contract);
        ContractDetail GetContractDetail(int contractID);
        List<ContractTask> GetContractTasks(int contractID);

        /// <summary>
        /// History is filtered by contract and employee rather than by task ID.
        /// </summary>
        List<TaskSpendTimeHistory> GetTaskTimeHistory(int contractID, string employeeID);
        void AddSpendTime(EmployeeTask task);
        void DeleteTimeFromTask(int employeeTaskID);
        List<EmployeeTask> GetEmployeeTasks(string employeeID);
        Models.Employee GetEmployeeByEmail(string email);

        void InsertEmployeeTask(EmployeeTask data);
    }
}
