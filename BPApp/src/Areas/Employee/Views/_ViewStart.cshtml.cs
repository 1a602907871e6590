/*
 * Razor page model whose GET handler does nothing.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace BPApp.Areas.Employee.Views
{
    public class _ViewStartModel : PageModel
    {
        public void OnGet()
        {

        }
    }
}
