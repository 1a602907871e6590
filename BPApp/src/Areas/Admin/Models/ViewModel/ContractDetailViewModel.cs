/*
 * Holds a contract, its executor rows and optional totals for display. Contract starts empty, and
 * the totals stay null until they are set.
 */
using System.Collections.Generic;
using BPApp.Areas.Employee.Models;
using BPApp.Models.EF;

namespace BPApp.Areas.Admin.Models.ViewModel
{
    public class ContractDetailViewModel
    {
        public Contract Contract { get; set; } = new Contract();
        public List<ContractTask> ContractExecutors { get; set; }

        public int? TotalTime { get; set; }
        public int? AveragePercentState { get; set; }

        public int? TotalCosts { get; set; }
    }
}
