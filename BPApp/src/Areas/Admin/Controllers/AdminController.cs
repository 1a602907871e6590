/*
 * Admin-only MVC endpoints, each delegating to IAdminService. Index builds the dashboard from all
 * employees and all contracts. ChangeUserState and DeleteEmployee are anti-forgery-checked POSTs
 * that return no content. The UpdateEmployee GET fills the edit modal with the employee and the
 * profession list. The matching POST saves the posted employee and redirects back to the
 * dashboard.
 */
using BPApp.Areas.Admin.Models.ViewModel;
using BPApp.Areas.Admin.Services;
using BPApp.Areas.Admin.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace BPApp.Areas.Admin.Controllers
{
    /// <summary>
    /// The class route and the action routes combine, so Index is reached at Admin/Admin/Index.
    /// </summary>
    [Area("Admin")]
    [Route("Admin/[controller]")]
    [Authorize(Policy = "Admin")]
    public class AdminController : Controller
    {
        private readonly IAdminService _adminService;

        public AdminController(IAdminService adminService)
        {
            _adminService = adminService;
        }

        [Route("Index")]
        public IActionResult Index()
        {
            AdminDashboardViewModel model = new AdminDashboardViewModel
            {
                Employees = _adminService.GetAllEmployees(),
                Contracts = _adminService.GetAllContracts()
            };
            return View(model);
        }

        [Route("ChangeUserState")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public void ChangeUserState(string employeeID)
        {
            _adminService.ChangeUserState(employeeID);
        }

        [Route("DeleteEmployee")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public void DeleteEmployee(string employeeID)
        {
            _adminService.DeleteEmployee(employeeID);
        }

        [Route("UpdateEmployee")]
        [HttpGet]
        public IActionResult UpdateEmployee(string employeeID)
        {
            var model = new UpdateEmployeeViewModel
            {
                Employee = _adminService.GetEmployee(employeeID),
                Professions = _adminService.GetProfessions()
            };
            // Returns only the modal partial, so it can be loaded into an already rendered page.
            return PartialView("_UpdateEmployeeModal", model);
        }

        [HttpPost]
        [Route("UpdateEmployee")]
        public IActionResult UpdateEmployee(UpdateEmployeeViewModel model)
        {
            // Only model.Employee is saved. SelectedProfessionID and Professions from the form are
            // not read here.
            _adminService.UpdateEmployee(model.Employee);
            // Redirecting after the save means refreshing the dashboard does not resubmit the
            // form.
            return RedirectToAction("Index", "Admin");
        }
    }
}
