using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace Coactivos_Predial.Pages.PLogOut
{
    /// <summary>
    /// Sign-out: clears the cookie and returns to the sign-in page.
    /// </summary>
    public class CerrarSesionModel : PageModel
    {
        public async Task<IActionResult> OnGetAsync()
        {
            await HttpContext.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
            return Redirect("/PLogin/IniciarSesion");
        }
    }
}
