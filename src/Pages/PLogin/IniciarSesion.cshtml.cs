/*
 * Checks a posted login and password against the usuarios table through IUserService. When both
 * match an enabled user, it issues the authentication cookie and goes to the consultation page. On
 * failure it sets mensaje instead and shows the same page again. A successful sign-in also writes
 * the user's municipality to the process-wide MunicipioSingleton.
 */
using System.Security.Claims;
using Coactivos_Predial.Shared.Models;
using Coactivos_Predial.Shared.Services.SUser;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace Coactivos_Predial.Pages.PLogin
{
    /// <summary>
    /// Sign-in: login and password checked against usuarios; on success a cookie with the
    /// claims Name = login, Role = nivel and UserId = id.
    /// </summary>
    public class IniciarSesionModel : PageModel
    {
        private readonly IUserService _usuarios;

        [BindProperty]
        public string login { get; set; }
        [BindProperty]
        public string clave { get; set; }
        public string mensaje { get; set; }

        public IniciarSesionModel(IUserService usuarios)
        {
            _usuarios = usuarios;
        }

        public async Task<IActionResult> OnPostAsync()
        {
            // GetUserByName matches login or name as a case-insensitive substring, so the exact
            // ordinal comparison is what picks the one account: typing ana may fetch juana and
            // Ana, but only login ana is kept.
            var usuario = (await _usuarios.GetUserByName(login ?? "")).FirstOrDefault(u => u.login == login);
            // One message covers both an unknown login and a wrong password.
            if (usuario == null || !_usuarios.ValidatePasswordHash(clave ?? "", usuario.clave))
            {
                mensaje = "Usuario o contraseña incorrectos.";
                return Page();
            }
            if (!usuario.habilitado)
            {
                mensaje = "Usuario deshabilitado.";
                return Page();
            }

            var claims = new List<Claim>
            {
                new Claim(ClaimTypes.Name, usuario.login),
                new Claim(ClaimTypes.Role, usuario.nivel.ToString()),
                new Claim("UserId", usuario.id.ToString())
            };
            await HttpContext.SignInAsync(CookieAuthenticationDefaults.AuthenticationScheme,
                new ClaimsPrincipal(new ClaimsIdentity(claims, CookieAuthenticationDefaults.AuthenticationScheme)));
            MunicipioSingleton.Municipio = usuario.mun;
            return LocalRedirect("/Consultapage");
        }
    }
}
