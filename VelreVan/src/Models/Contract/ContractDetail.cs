/*
 * Holds a contract, its employee-task pairs and three optional totals as settable properties.
 */
using System.Collections.Generic;

namespace VelreVan.Models.Contract
{
    public class ContractDetail
    {
        public Contract Contract { get; set; } = new Contract();
        /// <summary>
        /// Starts null until assigned, unlike Contract.
        /// </summary>
        public List<ContractTask> ContractExecutors { get; set; }

        public int? TotalTime { get; set; }
        public int? AveragePercentState { get; set; }
        public int? TotalCosts { get; set; }
    }
}
