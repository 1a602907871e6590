/*
 * One logged time entry for an employee task, holding the time added and the percent state
 * reported with it.
 */
using System;

namespace VelreVan.Models.Task
{
    public class TaskSpendTimeHistory
    {
        public int EmployeeTaskID { get; set; }
        public DateTime DateCreated { get; set; }
        public int SpendTime { get; set; }
        public int PercentState { get; set; }
    }
}
