/*
 * Exposes employee records through a JSON API that needs a bearer token and hands every read and
 * change to the injected employee repository. Updates and deletions also need the Admin role,
 * while reads are open to any signed-in caller.
 */
using System.Collections.Generic;
using System.Linq;
using VelreVan.Models.Employee;
using VelreVan.Repository.EmployeeRepo;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;

namespace VelreVan.Controllers
{
    [Produces("application/json")]
    [Route("api/Employee")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    [EnableCors("CorsPolicy")]
    public class EmployeeController : Controller
    {
        private IEmployeeRepository _employeeRepository;

        public EmployeeController(IEmployeeRepository employeeRepository)
        {
            _employeeRepository = employeeRepository;
        }

        /// <summary>
        /// This role check adds to the class attribute, so the caller needs both a valid bearer
        /// token and the Admin role.
        /// </summary>
        [Authorize(Roles = "Admin")]
        [HttpPut]
        public void Put([FromBody]Employee employee)
        {
            _employeeRepository.UpdateEmployee(employee);
        }
        
        [Authorize(Roles = "Admin")]
        [HttpDelete("{id}")]
        public void Delete(string id)
        {
            _employeeRepository.DeleteEmployee(id);
        }


        [HttpGet]
        public IEnumerable<Employee> Get()
        {
            return _employeeRepository.GetAllEmployees();
        }
        
        /// <summary>
        /// Loads the full employee list and filters it in memory. An unknown id yields null, which
        /// ASP.NET Core sends as a 204 No Content response.
        /// </summary>
        [HttpGet("{id}")]
        public Employee Get(string id)
        {
            return _employeeRepository.GetAllEmployees().Where(x => x.Id == id).FirstOrDefault();
        }

        /// <summary>
        /// The email sits in a literal route segment, so the path has the form
        /// api/Employee/email={email}.
        /// </summary>
        [HttpGet("email={email}", Name = "GetByEmail")]
        public Employee GetByEmail(string email)
        {
            return _employeeRepository.GetEmployeeByEmail(email);
        }

        [HttpPost]
        public void Post([FromBody] Employee employee)
        {
        }

    }
}
