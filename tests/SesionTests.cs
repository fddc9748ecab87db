/*
 * Drives the whole web app in memory through HTTP requests to check login, logout and file
 * download. The constructor resets the database with Entorno, adds one enabled and one disabled
 * user sharing the hashed key "secreta", then starts the app and a client. That client keeps
 * cookies across calls, so a login done by Entrar carries into later requests of the same test.
 * Each test gets its own database rows, app and client, and Dispose releases them.
 */
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Coactivos_Predial.Tests
{
    /// <summary>The whole app, as Program.cs starts it, over the tests' database.</summary>
    public class SesionTests : IDisposable
    {
        private readonly WebApplicationFactory<Program> app;
        private readonly HttpClient cliente;

        public SesionTests()
        {
            Entorno.Limpiar();
            Entorno.Ejecutar("INSERT INTO usuarios (login, nombre, nivel, mun, habilitado, clave) VALUES ('ana', 'Ana Ruiz', 1, 'Predial_Pto_raltenor', true, @clave), ('luis', 'Luis', 1, 'x', false, @clave)",
                new { clave = BCrypt.Net.BCrypt.HashPassword("secreta") });
            app = new WebApplicationFactory<Program>();
            // Redirects are not followed, so tests can read the 302 status and the Location
            // header.
            cliente = app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        }

        public void Dispose()
        {
            cliente.Dispose();
            app.Dispose();
        }

        private async Task<HttpResponseMessage> Entrar(string login, string clave)
        {
            string pagina = await cliente.GetStringAsync("/PLogin/IniciarSesion");
            // The antiforgery token is scraped from the form's hidden input. If the pattern finds
            // no match, an empty string is posted as the token.
            string token = Regex.Match(pagina, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            return await cliente.PostAsync("/PLogin/IniciarSesion", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["login"] = login, ["clave"] = clave, ["__RequestVerificationToken"] = token
            }));
        }

        [Fact]
        public async Task La_clave_correcta_da_la_cookie_con_sus_claims()
        {
            var respuesta = await Entrar("ana", "secreta");

            Assert.Equal(HttpStatusCode.Redirect, respuesta.StatusCode);
            Assert.Equal("/Consultapage", respuesta.Headers.Location.OriginalString);
            // Only the presence of the authentication cookie is checked here. Its contents are
            // checked next through what the users page renders.
            Assert.Contains(respuesta.Headers.GetValues("Set-Cookie"), c => c.StartsWith(".AspNetCore.Cookies="));
            // Name, role "1" and UserId: the users page shows Ana her own row only.
            string usuarios = await cliente.GetStringAsync("/Usuariospage");
            Assert.Contains("Coactivos Predial_Pto_raltenor", usuarios);
            Assert.Single(Regex.Matches(usuarios, "rz-data-row"));
            Assert.Contains("Ana Ruiz", usuarios);
        }

        [Fact]
        public async Task Una_clave_errada_o_un_usuario_deshabilitado_no_entran()
        {
            // Without a session the protected page redirects to the login path. AbsolutePath drops
            // any query string.
            Assert.Equal("/PLogin/IniciarSesion", (await cliente.GetAsync("/Consultapage")).Headers.Location.AbsolutePath);

            var errada = await Entrar("ana", "otra");
            var deshabilitado = await Entrar("luis", "secreta");

            // The page may HTML-encode characters such as ñ, so the text is decoded before
            // matching.
            Assert.Contains("Usuario o contraseña incorrectos.", WebUtility.HtmlDecode(await errada.Content.ReadAsStringAsync()));
            Assert.Contains("Usuario deshabilitado.", await deshabilitado.Content.ReadAsStringAsync());
            // Headers.Contains is tested first because GetValues throws when the header is absent.
            Assert.False(errada.Headers.Contains("Set-Cookie") && errada.Headers.GetValues("Set-Cookie").Any(c => c.StartsWith(".AspNetCore.Cookies=")));
            Assert.False(deshabilitado.Headers.Contains("Set-Cookie") && deshabilitado.Headers.GetValues("Set-Cookie").Any(c => c.StartsWith(".AspNetCore.Cookies=")));
            Assert.Equal(HttpStatusCode.Redirect, (await cliente.GetAsync("/Usuariospage")).StatusCode);
        }

        [Fact]
        public async Task Cerrar_sesion_borra_la_cookie()
        {
            // The test expects an admin account whose key is "123", yet the constructor inserts
            // only ana and luis.
            await Entrar("admin", "123");
            Assert.Equal(HttpStatusCode.OK, (await cliente.GetAsync("/Usuariospage")).StatusCode);

            var salida = await cliente.GetAsync("/PLogOut/CerrarSesion");

            Assert.Equal("/PLogin/IniciarSesion", salida.Headers.Location.OriginalString);
            Assert.Equal(HttpStatusCode.Redirect, (await cliente.GetAsync("/Usuariospage")).StatusCode);
        }

        [Fact]
        public async Task La_descarga_entrega_el_archivo_guardado()
        {
            Directory.CreateDirectory(Entorno.Carpeta);
            // A file is written straight into the app's storage folder, then read back over HTTP
            // byte for byte.
            File.WriteAllBytes(Path.Combine(Entorno.Carpeta, "0101_acta.pdf"), new byte[] { 37, 80, 68, 70 });

            Assert.Equal(new byte[] { 37, 80, 68, 70 }, await cliente.GetByteArrayAsync("/api/archivos/0101_acta.pdf"));
            // A name that has no file behind it must answer 404.
            Assert.Equal(HttpStatusCode.NotFound, (await cliente.GetAsync("/api/archivos/otro.pdf")).StatusCode);
        }
    }
}
