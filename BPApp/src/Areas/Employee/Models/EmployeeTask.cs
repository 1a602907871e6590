/*
 * Form model for one employee's time entry on a contract. SpendTime and PercentState are nullable,
 * so [Required] fails when a value is missing instead of accepting zero.
 */
using System.ComponentModel.DataAnnotations;

namespace BPApp.Areas.Employee.Models
{
    public class EmployeeTask
    {
        public int ContractID { get; set; }
        public string ContractName { get; set; }        
        public int? EstimatedTime { get; set; }
        [Required]
        public int? SpendTime { get; set; }
        public int EmployeeTaskID { get; set; }        
        [Required]
        public int? PercentState { get; set; }
        public string EmployeeID { get; set; }
    }
}
