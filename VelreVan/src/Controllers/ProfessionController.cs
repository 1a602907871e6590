/*
 * Returns all professions, ordered by ID, to any caller holding a valid bearer token, and reads
 * them through the employee repository.
 */
using System.Collections.Generic;
using VelreVan.Models.Employee;
using VelreVan.Repository.EmployeeRepo;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;

namespace VelreVan.Controllers
{
    [Produces("application/json")]
    [Route("api/Profession")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    [EnableCors("CorsPolicy")]
    public class ProfessionController : Controller
    {
        private readonly IEmployeeRepository _employeeRepository;

        public ProfessionController(IEmployeeRepository employeeRepository)
        {
            _employeeRepository = employeeRepository;
        }

        [HttpGet]
        public List<Profession> Get()
        {
            // Gives an empty list, not null, when the Profession table has no rows.
            return _employeeRepository.GetProfessions();
        }
    }
}
