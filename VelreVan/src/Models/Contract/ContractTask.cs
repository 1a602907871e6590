/*
 * Pairs one employee with one task; both references start null.
 */
using VelreVan.Models.Employee;

namespace VelreVan.Models.Contract
{
    public class ContractTask
    {
        public Employee.Employee Employee { get; set; }
        public EmployeeTask Task { get; set; }
    }
}
