/*
 * Checks that ContractDetailProvider, built over the in-memory mock repository, reports totals
 * matching ones recomputed here from its ContractExecutors: cost as the sum of wage times spent
 * time, time as the sum of spent time, and progress as the mean of percent states.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VelreVan.Repository.Contract;
using VelreVan.Service;
using VelreVanTest.MockObjects;
using Xunit;

namespace VelreVanTest
{
    public class ContractDetailProviderTest
    {
        private IContractRepository _contractRepository;
        /// <summary>
        /// Any value works with the mock repository, which builds the same data for every ID.
        /// </summary>
        private int DummyID = 1;

        [Fact]
        public void GetContractDetailTest()
        {
            _contractRepository = new ContractRepository();
            var contractProvider = new ContractDetailProvider(_contractRepository);

            var contractDetail = contractProvider.GetContractDetail(this.DummyID);
            var totalCost = contractDetail.ContractExecutors.Sum(x => x.Employee.Wage * x.Task.SpendTime);
            var totalTime = contractDetail.ContractExecutors.Sum(x => x.Task.SpendTime);
            var averagePercentState = contractDetail.ContractExecutors.Sum(x => x.Task.PercentState) /
                                      contractDetail.ContractExecutors.Count();

            Assert.Equal(totalCost, contractDetail.TotalCosts);
            Assert.Equal(totalTime, contractDetail.TotalTime);
            Assert.Equal(averagePercentState, contractDetail.AveragePercentState);
        }
    }
}
