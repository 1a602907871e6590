using System.Collections.Generic;
using VelreVan.Models.Employee;
using VelreVan.Repository.EmployeeRepo;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using VelreVan.Models.Task;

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
            return _employeeRepository.GetEmployeeTasks(id);
        }

        [HttpGet("contractID={contractID}&employeeID={employeeID}")]
        public List<TaskSpendTimeHistory> Get(int contractID, string employeeID)
        {
            return _employeeRepository.GetTaskTimeHistory(contractID,employeeID);
        }
        
        [HttpPost]
        public void Post([FromBody]EmployeeTask task)
        {
            _employeeRepository.AddSpendTime(task, task.EmployeeID);
        }

        [HttpPut]
        public void Put([FromBody]EmployeeTask task)
        {
            _employeeRepository.InsertEmployeeTask(task);
        }

        [HttpDelete("{id}")]
        public void Delete(int id)
        {
            _employeeRepository.DeleteTimeFromTask(id);
        }
    }
}
