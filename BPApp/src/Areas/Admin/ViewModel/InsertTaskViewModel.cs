/*
 * Form model pairing a new employee task with employees to choose from. The constructor creates
 * both, so neither is null.
 */
using BPApp.Areas.Employee.Models;
using BPApp.Models;
using System.Collections.Generic;

namespace BPApp.Areas.Admin.ViewModel
{
    public class InsertTaskViewModel
    {
        public InsertTaskViewModel()
        {
            NewEmployeeTask = new EmployeeTask();
            Employees = new List<BPApp.Models.Employee>();
        }

        public EmployeeTask NewEmployeeTask { get; set; }
        public List<BPApp.Models.Employee> Employees { get; set; }
    }
}
