/*
 * Builds a contract's summary from its tasks. It totals the time spent, totals the cost as each
 * employee's wage times that employee's time, and averages the completion percent.
 */
using System.Linq;
using VelreVan.Models.Contract;
using VelreVan.Repository.Contract;

namespace VelreVan.Service
{
    public class ContractDetailProvider : IContractDetailProvider
    {
        private readonly IContractRepository _contractRepository;

        public ContractDetailProvider(IContractRepository contractRepository)
        {
            _contractRepository = contractRepository;
        }

        public ContractDetail GetContractDetail(int contractID)
        {
            var executors = _contractRepository.GetContractTasks(contractID);

            return new ContractDetail
            {
                Contract = _contractRepository.GetContractByID(contractID),
                ContractExecutors = executors,
                TotalTime = executors.Sum(x => x.Task.SpendTime),
                TotalCosts = executors.Sum(x => x.Employee.Wage * x.Task.SpendTime),
                AveragePercentState = executors.Any() ? executors.Sum(x => x.Task.PercentState) / executors.Count : 0
            };
        }
    }
}
