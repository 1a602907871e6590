/*
 * Serves the admin area's contract pages. It shows one contract with its executors and totals,
 * returns modal partials for a new contract or a new employee task, and passes posted forms to
 * IAdminService before redirecting to the admin dashboard. Every action needs the "Admin"
 * authorization policy and sits under the Admin/Contract route. The injected service holds all the
 * state, and the controller keeps nothing between requests.
 */
using BPApp.Areas.Admin.Models.ViewModel;
using BPApp.Areas.Admin.Services;
using BPApp.Areas.Admin.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace BPApp.Areas.Admin.Controllers
{
    [Authorize(Policy = "Admin")]
    [Area("Admin")]
    [Route("Admin/[controller]")]
    public class ContractController : Controller
    {
        private readonly IAdminService _adminService;

        public ContractController(IAdminService adminService)
        {
            _adminService = adminService;
        }

        /// <summary>
        /// This action has no route or verb attribute of its own, so it inherits the controller's
        /// base route, and Admin/Contract?contractID=N opens it. The service's ContractDetail is
        /// copied field by field into the view model that the view binds to.
        /// </summary>
        public IActionResult ContractDetail(int contractID)
        {
            Models.ContractDetail contrDetail = _adminService.GetContractDetail(contractID);

            ContractDetailViewModel model = new ContractDetailViewModel
            {
                Contract = contrDetail.Contract,
                ContractExecutors = contrDetail.ContractExecutors,                
                TotalCosts = contrDetail.TotalCosts,
                TotalTime = contrDetail.TotalTime,
                AveragePercentState = contrDetail.AveragePercentState                
            };
            
            return View(model);
        }        

        [HttpPost]
        public IActionResult UpdateContract(ContractDetailViewModel data)
        {
            // Data that fails validation is not saved, but the browser is redirected to the
            // dashboard either way.
            if (ModelState.IsValid)
            {
                _adminService.UpdateContract(data.Contract);
            }      
            return RedirectToAction("Index", "Admin");
        }

        [HttpGet]
        [Route("NewContract")]
        public IActionResult NewContract()
        {
            ContractDetailViewModel model = new ContractDetailViewModel();         
            // Returns the modal's partial markup with an empty model.
            return PartialView("_AddContractModal", model);
        }

        [HttpPost]
        [Route("AddNewContract")]
        public IActionResult AddNewContract(ContractDetailViewModel data)
        {
            // Passes the bound contract straight to the service.
            _adminService.InsertContract(data.Contract);
            return RedirectToAction("Index", "Admin");
        }

        [HttpGet]
        [Route("AddEmployeeTask")]
        public IActionResult AddEmployeeTask(int contractID)
        {
            // The next line relies on InsertTaskViewModel creating NewEmployeeTask. The contract
            // ID is preset so that the modal's form posts it back.
            InsertTaskViewModel model = new InsertTaskViewModel();            
            model.NewEmployeeTask.ContractID = contractID;
            // Every employee is offered as the assignee in the modal.
            model.Employees = _adminService.GetAllEmployees();

            return PartialView("_AddEmployeeTaskModal", model);
        }

        [HttpPost]
        [Route("AddEmployeeTask")]
        public IActionResult AddEmployeeTask(InsertTaskViewModel data)
        {
            _adminService.InsertEmployeeTask(data.NewEmployeeTask);
            return RedirectToAction("Index", "Admin");
        }        
    }
}
