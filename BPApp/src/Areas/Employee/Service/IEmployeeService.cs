/*
 * Employee-side operations used by TaskController and EmployeeController, covering time history,
 * time entries and task lists.
 */
using BPApp.Areas.Employee.Models;
using System.Collections.Generic;

namespace BPApp.Areas.Employee.Service
{
    public interface IEmployeeService
    {
        List<TaskSpendTimeHistory> GetTaskTimeHistory(int contractID, string employeeID);
        void DeleteTimeFromTask(int employeeTaskID);
        void AddSpendTime(EmployeeTask task);
        List<EmployeeTask> GetEmployeeTasks(string employeeID);
    }
}
