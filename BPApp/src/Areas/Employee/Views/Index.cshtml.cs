/*
 * Razor page model whose GET handler does nothing.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace BPApp.Areas.Employee.Views
{
    public class IndexModel : PageModel
    {
        public void OnGet()
        {

        }
    }
}
