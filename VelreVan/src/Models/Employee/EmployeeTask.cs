/*
 * Same fields as BPApp's EmployeeTask, but without [Required], so the nullable time and percent
 * fields carry no validation here.
 */
namespace VelreVan.Models.Employee
{
    public class EmployeeTask
    {
        public int ContractID { get; set; }
        public string ContractName { get; set; }
        public int? EstimatedTime { get; set; }
        public int? SpendTime { get; set; }
        public int EmployeeTaskID { get; set; }
        public int? PercentState { get; set; }
        public string EmployeeID { get; set; }
    }
}
