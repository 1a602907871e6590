/*
 * Lists a contract's tasks as JSON for callers with a bearer token, passing the route id to the
 * contract repository's GetContractTasks.
 */
using System.Collections.Generic;
using VelreVan.Models.Contract;
using VelreVan.Repository.Contract;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;

namespace VelreVan.Controllers
{
    [Produces("application/json")]
    [Route("api/ContractTask")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    [EnableCors("CorsPolicy")]
    public class ContractTaskController : Controller
    {
        private readonly IContractRepository _contractRepository;

        public ContractTaskController(IContractRepository contractRepository)
        {
            _contractRepository = contractRepository;
        }

        /// <summary>
        /// The route id is the contract id. The repository's list is returned as is, with no role
        /// or ownership check beyond being signed in.
        /// </summary>
        [HttpGet("{id}")]
        public List<ContractTask> Get(int id)
        {
            return _contractRepository.GetContractTasks(id);
        }
    }
}
