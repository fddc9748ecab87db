/*
 * bUnit tests of the Pparametros page. They cover saving the settings, reporting a failed save,
 * refusing an empty secretaria, and editing a process state's percentage.
 */
using Bunit;
using Coactivos_Predial.Pages.PParametros;
using Xunit;

namespace Coactivos_Predial.Tests
{
    public class ParametrosTests
    {
        private static IRenderedComponent<Pparametros> Abrir(BunitContext ctx)
        {
            var cut = ctx.Render<Pparametros>();
            // Waits until the seeded secretaria name fills the form, so the typing that follows
            // does not race the initial load.
            cut.WaitForAssertion(() => Assert.Equal("SECRETARIA DE HACIENDA", cut.Find("input[maxlength='80']").GetAttribute("value")));
            return cut;
        }

        [Fact]
        public async Task Guardaar_almacena_los_parametros()
        {
            using var ctx = Entorno.Contexto();
            var cut = Abrir(ctx);

            await cut.Escribir("input[maxlength='80']", "SECRETARIA DE RENTAS");
            await cut.Escribir("input[maxlength='15']", "800100200");
            // Clicking Valor Adicional first exposes the checkbox that sets cobra_adicional.
            await cut.Clic("Valor Adicional");
            await cut.Escribir("input[type='checkbox']", true);
            await cut.Clic("Guardaar");

            Assert.Equal(("SECRETARIA DE RENTAS", "800100200", true),
                Entorno.Uno<(string, string, bool)>("SELECT nombre, nit, cobra_adicional FROM parametros WHERE id = 1"));
            Assert.Contains("Informacion Atualizada.", Entorno.Alertas(ctx));
        }

        [Fact]
        public async Task Un_guardado_fallido_se_avisa()
        {
            using var ctx = Entorno.Contexto();
            var cut = Abrir(ctx);
            // The table is dropped after the form has loaded, so only the save fails.
            Entorno.Ejecutar("DROP TABLE parametros");

            await cut.Clic("Guardaar");

            Assert.Contains(Entorno.Alertas(ctx), a => a.StartsWith("Error al guardar los parámetros"));
        }

        [Fact]
        public async Task Una_secretaria_vacia_no_se_guarda()
        {
            using var ctx = Entorno.Contexto();
            var cut = Abrir(ctx);

            await cut.Escribir("input[maxlength='80']", "");
            await cut.Escribir("input[maxlength='40']", "OTRA CIUDAD");
            await cut.Clic("Guardaar");

            Assert.Contains("Campos Vacios.", Entorno.Alertas(ctx));
            // The city that was changed alongside keeps its seeded value, which shows that nothing
            // was written.
            Assert.Equal("WELLEMEX", Entorno.Uno<string>("SELECT ciudad FROM parametros WHERE id = 1"));
        }

        [Fact]
        public async Task Actualizar_guarda_el_porcentaje_de_un_estado()
        {
            using var ctx = Entorno.Contexto();
            var cut = Abrir(ctx);
            await cut.Clic("Valor Adicional");

            // Edits the first state row, whose percentage is stored in estados_proc row 1.
            await cut.Clic("Editar");
            await cut.Escribir("input[maxlength='20']", "12.5");
            await cut.Clic("Actualizar");

            Assert.Equal(12.5m, Entorno.Uno<decimal>("SELECT porc FROM estados_proc WHERE id = 1"));
            // After Actualizar, the modal is hidden through its inline style.
            Assert.Contains("display: none", cut.Find("#detalleModal").GetAttribute("style"));
        }
    }
}
