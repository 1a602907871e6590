/*
 * Serves one contract's detail as JSON to callers with a bearer token, passing the route id
 * straight to the injected detail provider and returning its result.
 */
using VelreVan.Models.Contract;
using VelreVan.Service;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;

namespace VelreVan.Controllers
{
    [Produces("application/json")]
    [Route("api/ContractDetail")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    [EnableCors("CorsPolicy")]
    public class ContractDetailController : Controller
    {
        private readonly IContractDetailProvider _contractDetailProvider;

        public ContractDetailController(IContractDetailProvider contractDetailProvider)
        {
            _contractDetailProvider = contractDetailProvider;
        }

        /// <summary>
        /// Any signed-in caller may read any contract's detail, because there is no role or
        /// ownership check here. The provider's result is returned unchanged.
        /// </summary>
        [HttpGet("{id}")]
        public ContractDetail Get(int id)
        {
            return _contractDetailProvider.GetContractDetail(id);
        }

    }

}
