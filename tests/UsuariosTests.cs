/*
 * Renders the users page component with bUnit and drives it through clicks and typing, then checks
 * the stored hashes with direct SQL through Entorno. Each test builds its own context with
 * Entorno.Contexto and disposes it.
 */
using Bunit;
using Coactivos_Predial.Pages.PUsers;
using Xunit;

namespace Coactivos_Predial.Tests
{
    public class UsuariosTests
    {
        [Fact]
        public async Task El_administrador_agrega_un_usuario_guardado_con_su_hash()
        {
            using var ctx = Entorno.Contexto();
            var cut = ctx.Render<PUsuarios>();
            // Rendering loads the rows asynchronously, so the test waits until the admin row
            // appears.
            cut.WaitForAssertion(() => Assert.Contains("admin", cut.Find("tr.rz-data-row").TextContent));

            await cut.ClicEn("button.rz-button");
            await cut.Escribir("input[maxlength='10']", "pepe");
            await cut.Escribir("input[maxlength='40']", "Pepe Perez");
            // No key is typed, yet the stored hash must match "123".
            await cut.Clic("Agregar");

            string clave = Entorno.Uno<string>("SELECT clave FROM usuarios WHERE login = 'pepe'");
            Assert.True(BCrypt.Net.BCrypt.Verify("123", clave));
        }

        [Fact]
        public async Task Cambiar_la_clave_exige_la_actual()
        {
            using var ctx = Entorno.Contexto();
            var cut = ctx.Render<PUsuarios>();
            cut.WaitForAssertion(() => Assert.Contains("admin", cut.Find("tr.rz-data-row").TextContent));
            await cut.Clic("Editar");
            await cut.Clic("Cambiar Contraseña");

            // Only the current key is filled in. The alert follows and the stored hash stays
            // unchanged.
            await cut.Escribir("input[type='password']", "123");
            await cut.Clic("Cambiar");
            Assert.Contains("Digite La Nueva Clave,", Entorno.Alertas(ctx));
            Assert.True(BCrypt.Net.BCrypt.Verify("123", Entorno.Uno<string>("SELECT clave FROM usuarios WHERE login = 'admin'")));

            // A wrong current key with matching new keys is rejected, and the hash is still that
            // of "123".
            await cut.Escribir("input[type='password']", "999");
            await cut.Escribir("div.col-sm-4:nth-child(2) input[type='password']", "nueva1");
            await cut.Escribir("div.col-sm-4:nth-child(3) input[type='password']", "nueva1");
            await cut.Clic("Cambiar");
            Assert.Contains("Clave Incorrecta,", Entorno.Alertas(ctx));
            Assert.True(BCrypt.Net.BCrypt.Verify("123", Entorno.Uno<string>("SELECT clave FROM usuarios WHERE login = 'admin'")));

            // The new-key fields keep "nueva1" from the previous attempt. Only the current key is
            // corrected.
            await cut.Escribir("input[type='password']", "123");
            await cut.Clic("Cambiar");
            Assert.True(BCrypt.Net.BCrypt.Verify("nueva1", Entorno.Uno<string>("SELECT clave FROM usuarios WHERE login = 'admin'")));
        }

        [Fact]
        public void Un_usuario_estandar_solo_ve_su_fila()
        {
            using var ctx = Entorno.Contexto("ana", "1", 2);
            // The inserted row reuses the login "ana" and id 2 passed to the context. The page
            // must show only that row and no Editar button.
            Entorno.Ejecutar("INSERT INTO usuarios (id, login, nombre, nivel, clave) VALUES (2, 'ana', 'Ana', 1, 'x')");
            var cut = ctx.Render<PUsuarios>();

            cut.WaitForAssertion(() => Assert.Single(cut.FindAll("tr.rz-data-row")));
            Assert.Contains("ana", cut.Find("tr.rz-data-row").TextContent);
            Assert.DoesNotContain(cut.FindAll("button"), b => b.TextContent.Trim() == "Editar");
        }
    }
}
