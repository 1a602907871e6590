/*
 * The phone app's calls to the service: get a bearer token for a login and report success, then
 * list contracts and fetch one contract's detail.
 */
using System.Collections.Generic;
using BPAppMobileApp.Models;

namespace BPAppMobileApp.API
{
    public interface IServiceDataProvider
    {
        bool GetBearerToken(string username, string password);
        List<Contract> GetContracts();
        ContractDetail GetContractDetail(int contractID);
    }
}
