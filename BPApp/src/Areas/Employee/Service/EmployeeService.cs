/*
 * Employee operations, each passed unchanged to the injected data provider.
 */
using BPApp.Areas.Employee.Models;
using BPApp.Areas.Employee.ViewModels;
using BPApp.Common;
using System.Collections.Generic;

namespace BPApp.Areas.Employee.Service
{
    public class EmployeeService : IEmployeeService
    {
        private IServiceDataProvider _serviceDataProvider;
        public EmployeeService(IServiceDataProvider serviceDataProvider)
        {
            _serviceDataProvider = serviceDataProvider;
        }

        /// <summary>
        /// The task's EmployeeID is stored as the caller set it. TaskController fills it from the
        /// signed-in user's claim.
        /// </summary>
        public void AddSpendTime(EmployeeTask task)
        {
            _serviceDataProvider.AddSpendTime(task);
        }

        public void DeleteTimeFromTask(int employeeTaskID)
        {
            _serviceDataProvider.DeleteTimeFromTask(employeeTaskID);
        }

        public List<EmployeeTask> GetEmployeeTasks(string employeeID)
        {
            return _serviceDataProvider.GetEmployeeTasks(employeeID);
        }

        public List<TaskSpendTimeHistory> GetTaskTimeHistory(int contractID, string employeeID)
        {
            return _serviceDataProvider.GetTaskTimeHistory(contractID, employeeID);
        }
    }
}
