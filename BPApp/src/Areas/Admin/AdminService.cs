/*
 * Implements the admin operations by passing each call straight to the injected data provider,
 * which is the only state the class holds. Most methods return or forward whatever the provider
 * gives, with no checks of their own. ChangeUserState is the one method with its own logic. It
 * reads the employee, inverts IsEnabled in memory, then saves through UpdateEmployee. The read
 * must therefore come before the write.
 */
using BPApp.Areas.Employee.Models;
using BPApp.Areas.Admin.Services;
using BPApp.Common;
using BPApp.Models;
using BPApp.Models.EF;
using System.Collections.Generic;

namespace BPApp.Areas.Admin
{
    public class AdminService : IAdminService
    {
        private readonly IServiceDataProvider _serviceDataProvider;

        public AdminService(IServiceDataProvider serviceDataProvider)
        {
            _serviceDataProvider = serviceDataProvider;
        }

        public void ChangeUserState(string employeeID)
        {
            // This is a read-modify-write toggle, not a set. An employee read as enabled is saved
            // as disabled, and a second call restores the original state.
            var employee = GetEmployee(employeeID);
            employee.IsEnabled = !employee.IsEnabled;
            // Saving goes through this class's own UpdateEmployee, so the toggle is persisted the
            // same way as an edit from the update form.
            UpdateEmployee(employee);
        }

        public void UpdateEmployee(BPApp.Models.Employee employee)
        {
            _serviceDataProvider.UpdateEmployee(employee);
        }

        public void DeleteEmployee(string employeeID)
        {
            _serviceDataProvider.DeleteEmployee(employeeID);
        }

        public List<Contract> GetAllContracts()
        {
            return _serviceDataProvider.GetAllContracts();
        }

        public List<BPApp.Models.Employee> GetAllEmployees()
        {
            return _serviceDataProvider.GetAllEmployees();
        }

        public BPApp.Models.Employee GetEmployee(string employeeID)
        {
            return _serviceDataProvider.GetEmployee(employeeID);
        }

        public List<Profession> GetProfessions()
        {
            return _serviceDataProvider.GetProfessions();
        }

        public Contract GetContractByID(int id)
        {
            return _serviceDataProvider.GetContractByID(id);
        }

        public void InsertContract(Contract contract)
        {
            _serviceDataProvider.InsertContract(contract);
        }

        public void UpdateContract(Contract contract)
        {
            _serviceDataProvider.UpdateContract(contract);
        }

        public List<ContractTask> GetContractTasks(int contractID)
        {
            return _serviceDataProvider.GetContractTasks(contractID);
        }

        public Models.ContractDetail GetContractDetail(int contractID)
        {
            return _serviceDataProvider.GetContractDetail(contractID);
        }

        public void InsertEmployeeTask(EmployeeTask task)
        {
            _serviceDataProvider.InsertEmployeeTask(task);
        }
    }
}
