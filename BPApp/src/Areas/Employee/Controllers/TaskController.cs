/*
 * Lets a signed-in employee view a task's time history, log time and delete time entries. The
 * employee identity always comes from the NameIdentifier claim and overrides any employee ID sent
 * by the client. TaskDetail loads the history for one contract and the caller. AddTime saves an
 * entry only when the model is valid. DeleteTimeFromTask deletes only when the task belongs to the
 * caller.
 */
using BPApp.Areas.Employee.Service;
using BPApp.Areas.Employee.ViewModels;
using System.Linq;
using System.Security.Claims;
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
            // Overwrites the employeeID parameter, so a query-string value cannot select another
            // employee's history.
            employeeID = User.FindFirstValue(ClaimTypes.NameIdentifier);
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
            // Stamps the caller's identity on the task before saving, replacing whatever
            // EmployeeID was posted.
            data.Task.EmployeeID = User.FindFirstValue(ClaimTypes.NameIdentifier);
            if (ModelState.IsValid)
            {
                _employeeService.AddSpendTime(data.Task);                
                return RedirectToAction("Index", "Employee");
            }
            // When validation fails, the detail view is shown again with the posted data.
            return View("TaskDetail", data);
        }

        [HttpPost("DeleteTimeFromTask")]
        [ValidateAntiForgeryToken]
        public void DeleteTimeFromTask(int employeeTaskID)
        {
            // Ownership check: the caller's tasks are listed and the ID must be among them.
            // Otherwise nothing is deleted and the action still ends normally.
            if (_employeeService.GetEmployeeTasks(User.FindFirstValue(ClaimTypes.NameIdentifier)).Any(x => x.EmployeeTaskID == employeeTaskID))
            {
                _employeeService.DeleteTimeFromTask(employeeTaskID);
            }
        }
    }

}
