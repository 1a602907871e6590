/*
 * Holds the signed-in employee and that employee's tasks for the dashboard.
 */
using BPApp.Areas.Employee.Models;
using BPApp.Models;
using System.Collections.Generic;

namespace BPApp.Areas.Employee.ViewModels
{
    public class EmployeeDashboardViewModel
    {
        public BPApp.Models.Employee Employee { get; set; }
        public List<EmployeeTask> Tasks { get; set; }
    }
}
