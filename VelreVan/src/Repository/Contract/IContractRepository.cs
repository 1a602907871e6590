/*
 * Declares storage for contracts and their tasks, with contracts keyed by int ids.
 */
using System.Collections.Generic;
using VelreVan.Models.Contract;

namespace VelreVan.Repository.Contract
{
    public interface IContractRepository
    {
        List<VelreVan.Models.Contract.Contract> GetAllContracts();
        Models.Contract.Contract GetContractByID(int contractID);
        void UpdateContract(Models.Contract.Contract contract);
        List<ContractTask> GetContractTasks(int contractID);
        /// <summary>
        /// Returns int?, so callers must handle null as well as a number.
        /// </summary>
        int? InsertContract(Models.Contract.Contract contract);
    }
}
