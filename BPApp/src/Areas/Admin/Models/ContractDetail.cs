/*
 * Holds one contract with its executor rows, a slot for a new task, the employee list, and totals
 * that stay null until they are filled in.
 */
using BPApp.Areas.Employee.Models;
using BPApp.Models.EF;
using System.Collections.Generic;
using BPApp.Models;

namespace BPApp.Areas.Admin.Models
{
    public class ContractDetail
    {
        /// <summary>
        /// Contract starts as an empty instance, while the lists and NewTask start as null.
        /// </summary>
        public Contract Contract { get; set; } = new Contract();
        public List<ContractTask> ContractExecutors { get; set; }
        public EmployeeTask NewTask { get; set; }
        public List<BPApp.Models.Employee> Employees { get; set; }

        public int? TotalTime { get; set; }
        public int? AveragePercentState { get; set; }
        public int? TotalCosts { get; set; }
    }
}
