/*
 * Shows the signed-in employee's dashboard, with the employee record and that employee's tasks.
 * Index resolves the current user through UserManager from the request principal. It then loads
 * tasks by that user's Id, so the list covers only the caller. The class-level Authorize attribute
 * means only authenticated users reach these actions.
 */
using BPApp.Areas.Employee.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using BPApp.Areas.Employee.Service;

namespace BPApp.Areas.Employee.Controllers
{
    [Area("Employee")]
    [Route("employee/[controller]")]
    [Authorize]
    public class EmployeeController : Controller
    {
        private readonly UserManager<BPApp.Models.Employee> _userManager;
        private readonly SignInManager<BPApp.Models.Employee> _signInManager;
        private readonly IEmployeeService _employeeService;

        public EmployeeController(
            UserManager<BPApp.Models.Employee> userManager,
            SignInManager<BPApp.Models.Employee> signInManager,
            IEmployeeService employeeService
            )
        {
            _userManager = userManager;
            _signInManager = signInManager;
            _employeeService = employeeService;
        }

        [Route("Index")]
        public IActionResult Index()
        {
            // .Result blocks the request thread until the user lookup finishes.
            var employee = _userManager.GetUserAsync(User).Result;
            var model = new EmployeeDashboardViewModel
            {
                Employee = employee,
                Tasks = _employeeService.GetEmployeeTasks(employee.Id)              
            }; 
            return View(model);
        }

    }

}
