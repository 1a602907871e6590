/*
 * Declares storage for employees, professions, task assignments and time records. Employees use
 * string ids, while tasks and contracts use int ids.
 */
using System.Collections.Generic;
using VelreVan.Models.Employee;
using VelreVan.Models.Task;

namespace VelreVan.Repository.EmployeeRepo
{
    public interface IEmployeeRepository
    {
        Employee GetEmployeeByEmail(string email);
        string GetProfessionByEmployeeID(string ID);
        List<EmployeeTask> GetEmployeeTasks(string ID);
        void UpdateEmployee(Employee employee);
        /// <summary>
        /// The employee id is taken separately from the task, so callers can pass an id they have
        /// resolved rather than the one in the task.
        /// </summary>
        void AddSpendTime(EmployeeTask task, string employeeID);
        List<TaskSpendTimeHistory> GetTaskTimeHistory(int contractID, string employeeID);
        void DeleteTimeFromTask(int employeeTaskID);
        List<Profession> GetProfessions();
        List<Employee> GetAllEmployees();
        void ChangeUserState(string EmployeeID);
        void InsertEmployeeTask(EmployeeTask task);
        void DeleteEmployee(string employeeID);
    }
}
