using BPApp.Areas.Employee.Service;
using BPApp.Areas.Employee.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace BPApp.Areas.Employee.Controllers
{
    [Area("Employee")]
    [Route("employee/Task")]
    [Authorize]
    public class TaskController : Controller
    {
        private readonly IEmployeeService _employeeService;

        public TaskController(IEmployeeService employeeService)
        {
            _employeeService = employeeService;
        }

        [Route("TaskDetail")]
        public IActionResult TaskDetail(int employeeTaskID, int contractID, string employeeID)
        {
            var spendTime = _employeeService.GetTaskTimeHistory(contractID, employeeID);            

            var model = new DetailViewModel
            {
                Task = new Models.EmployeeTask { EmployeeTaskID = employeeTaskID, ContractID = contractID, EmployeeID = employeeID },
                SpendTimeHistory = spendTime                
            };

            return View("TaskDetail", model);
        }

        [HttpPost]
        public IActionResult AddTime(DetailViewModel data)
        {
            if (ModelState.IsValid)
            {
                _employeeService.AddSpendTime(data.Task);                
                return RedirectToAction("Index", "Employee");
            }
            return View("TaskDetail", data);
        }

        [HttpGet]
        public void DeleteTimeFromTask(int employeeTaskID)
        {
            _employeeService.DeleteTimeFromTask(employeeTaskID);
        }
    }

}
