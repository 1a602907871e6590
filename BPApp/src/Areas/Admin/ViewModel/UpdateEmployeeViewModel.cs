/*
 * Data for the edit-employee modal. The constructor makes the employee and the profession list
 * non-null, and they are replaced when AdminController fills the model.
 */
using BPApp.Models;
using BPApp.Models.EF;
using System.Collections.Generic;

namespace BPApp.Areas.Admin.ViewModel
{
    public class UpdateEmployeeViewModel
    {
        public UpdateEmployeeViewModel()
        {
            Employee = new BPApp.Models.Employee();
            Professions = new List<Profession>();
        }
        public BPApp.Models.Employee Employee { get; set; }
        /// <summary>
        /// Not read by AdminController's UpdateEmployee POST action.
        /// </summary>
        public int SelectedProfessionID { get; set; }
        public List<Profession> Professions { get; set; }
    }
}
