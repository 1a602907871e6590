/*
 * Serves contracts over REST by passing each call straight to IContractRepository. Any caller with
 * a valid bearer token may read contracts, while creating and updating need the Admin role that
 * the token endpoint grants to admins and to the web app's client.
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
    [Route("api/Contract")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    [EnableCors("CorsPolicy")]
    public class ContractController : Controller
    {
        private readonly IContractRepository _contractRepository;

        public ContractController(IContractRepository contractRepository)
        {
            _contractRepository = contractRepository;
        }

        [HttpGet]
        public IEnumerable<Contract> Get()
        {
            return _contractRepository.GetAllContracts();
        }
        
        [HttpGet("{id}")]
        public Contract Get(int id)
        {
            // The repository returns null for an unknown ID, and the framework answers a null
            // result with 204 No Content.
            return _contractRepository.GetContractByID(id);
        }

        
        [Authorize(Roles = "Admin")]
        [HttpPost]
        public void Post([FromBody]Contract contract)
        {
            // The new row's ID from InsertContract is not passed back, so the response is an empty
            // 200.
            _contractRepository.InsertContract(contract);
        }
        
        [Authorize(Roles = "Admin")]
        [HttpPut]
        public void Put([FromBody]Contract contract)
        {
            _contractRepository.UpdateContract(contract);
        }
        
        [HttpDelete("{id}")]
        public void Delete(int id)
        {
        }
    }
}
