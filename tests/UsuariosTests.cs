using Bunit;
using Coactivos_Predial.Pages.PUsers;
using Xunit;

namespace Coactivos_Predial.Tests
{
    public class UsuariosTests
    {
        [Fact]
        public void El_administrador_agrega_un_usuario_guardado_con_su_hash()
        {
            using var ctx = Entorno.Contexto();
            var cut = ctx.Render<PUsuarios>();
            cut.WaitForAssertion(() => Assert.Contains("admin", cut.Find("tr.rz-data-row").TextContent));

            cut.Find("button.rz-button").Click();
            cut.Find("input[maxlength='10']").Change("pepe");
            cut.Find("input[maxlength='40']").Change("Pepe Perez");
            cut.FindAll("button").Single(b => b.TextContent.Trim() == "Agregar").Click();

            string clave = Entorno.Uno<string>("SELECT clave FROM usuarios WHERE login = 'pepe'");
            Assert.True(BCrypt.Net.BCrypt.Verify("123", clave));
        }

        [Fact]
        public void Un_usuario_estandar_solo_ve_su_fila()
        {
            using var ctx = Entorno.Contexto("ana", "1", 2);
            Entorno.Ejecutar("INSERT INTO usuarios (id, login, nombre, nivel, clave) VALUES (2, 'ana', 'Ana', 1, 'x')");
            var cut = ctx.Render<PUsuarios>();

            cut.WaitForAssertion(() => Assert.Single(cut.FindAll("tr.rz-data-row")));
            Assert.Contains("ana", cut.Find("tr.rz-data-row").TextContent);
            Assert.DoesNotContain(cut.FindAll("button"), b => b.TextContent.Trim() == "Editar");
        }
    }
}
