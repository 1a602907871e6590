/*
 * Supplies the assembled detail of one contract, looked up by its int id.
 */
using VelreVan.Models.Contract;

namespace VelreVan.Service
{
    public interface IContractDetailProvider
    {
        ContractDetail GetContractDetail(int contractID);
    }
}
