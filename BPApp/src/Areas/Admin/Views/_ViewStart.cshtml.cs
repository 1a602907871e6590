/*
 * Razor page model whose GET handler does nothing.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace BPApp.Areas.Admin.Views
{
    public class _ViewStartModel : PageModel
    {
        public void OnGet()
        {

        }
    }
}
