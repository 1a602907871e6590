/*
 * Detail page model for a task, with its time history. The constructor makes both non-null.
 */
using BPApp.Areas.Employee.Models;
using System.Collections.Generic;
using System.Linq;

namespace BPApp.Areas.Employee.ViewModels
{
    public class DetailViewModel
    {
        public DetailViewModel()
        {
            Task = new EmployeeTask();
            SpendTimeHistory = new List<TaskSpendTimeHistory>();
        }

        public EmployeeTask Task { get; set; }
        public List<TaskSpendTimeHistory> SpendTimeHistory { get; set; }

        public int ActualPercentState
        {
            get
            {
                // Takes the PercentState of the first history entry, or 0 when the list is empty.
                // Histories of 40 then 25 give 40, so the result depends on the order the entries
                // arrive in.
                return SpendTimeHistory.Select(x => x.PercentState).FirstOrDefault();
            }
        }
    }
}
