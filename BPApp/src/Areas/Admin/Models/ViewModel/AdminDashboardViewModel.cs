/*
 * Holds all employees and all contracts for the admin dashboard, as public fields.
 */
using BPApp.Models.EF;
using BPApp.Models;
using System.Collections.Generic;

namespace BPApp.Areas.Admin.Models.ViewModel
{
    public class AdminDashboardViewModel
    {        
        public List<BPApp.Models.Employee> Employees;
        public List<Contract> Contracts;
    }
}
