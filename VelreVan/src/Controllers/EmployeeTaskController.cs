/*
 * Lets employees record and review the time they spend on tasks, and lets admins assign and remove
 * tasks, through a JSON API that needs a bearer token. Every employee id taken from the request
 * goes through Acting, which replaces it with the token subject unless the caller is an admin.
 * Deleting a task first checks the caller's own tasks.
 */
using System.Collections.Generic;
using System.Linq;
using VelreVan.Models.Employee;
using VelreVan.Repository.EmployeeRepo;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using VelreVan.Models.Task;
using OpenIddict.Abstractions;
using static OpenIddict.Abstractions.OpenIddictConstants;

namespace VelreVan.Controllers
{
    [Produces("application/json")]
    [Route("api/EmployeeTask")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    [EnableCors("CorsPolicy")]
    public class EmployeeTaskController : Controller
    {
        private readonly IEmployeeRepository _employeeRepository;

        public EmployeeTaskController(IEmployeeRepository employeeRepository)
        {
            _employeeRepository = employeeRepository;
        }

        [HttpGet("{id}")]
        public IEnumerable<EmployeeTask> Get(string id)
        {
            return _employeeRepository.GetEmployeeTasks(Acting(id));
        }

        /// <summary>
        /// For a non-admin, the employeeID in the path is ignored and the token subject is used
        /// instead.
        /// </summary>
        [HttpGet("contractID={contractID}&employeeID={employeeID}")]
        public List<TaskSpendTimeHistory> Get(int contractID, string employeeID)
        {
            return _employeeRepository.GetTaskTimeHistory(contractID,Acting(employeeID));
        }
        
        [HttpPost]
        public void Post([FromBody]EmployeeTask task)
        {
            // The body's EmployeeID is only honoured for admins. A non-admin's time is always
            // booked under their own subject.
            _employeeRepository.AddSpendTime(task, Acting(task.EmployeeID));
        }

        [HttpPut]
        [Authorize(Roles = "Admin")]
        public void Put([FromBody]EmployeeTask task)
        {
            _employeeRepository.InsertEmployeeTask(task);
        }

        [HttpDelete("{id}")]
        public IActionResult Delete(int id)
        {
            // Admins may delete any task. Anyone else may delete only a task listed among their
            // own, and otherwise gets a 403 through the Bearer scheme.
            if (!User.IsInRole("Admin") && !_employeeRepository.GetEmployeeTasks(User.GetClaim(Claims.Subject)).Any(x => x.EmployeeTaskID == id))
            {
                return Forbid("Bearer");
            }
            _employeeRepository.DeleteTimeFromTask(id);
            return Ok();
        }

        // An employee's own token acts for that employee only; an admin's and the web app's act for the one named.
        private string Acting(string employeeID)
        {
            return User.IsInRole("Admin") ? employeeID : User.GetClaim(Claims.Subject);
        }
    }
}
