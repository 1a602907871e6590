/*
 * Pairs an employee with a task, forming one row of a contract's executors.
 */
using BPApp.Models;

namespace BPApp.Areas.Employee.Models
{
    public class ContractTask
    {
        public BPApp.Models.Employee Employee { get; set; }
        public EmployeeTask Task { get; set; }
    }
}
