using Bunit;
using Coactivos_Predial.Pages.PInfractores;
using Xunit;

namespace Coactivos_Predial.Tests
{
    public class InfractoresTests
    {
        [Fact]
        public void Un_propietario_agregado_se_encuentra_por_su_documento_y_se_edita()
        {
            using var ctx = Entorno.Contexto();
            var cut = ctx.Render<Pinfractores>();

            cut.Find("button.rz-button").Click();
            cut.Find("select").Change("4");
            cut.Find("input[maxlength='13']").Change("900123");
            cut.Find("input[maxlength='30']").Change("Agro SAS");
            cut.FindAll("button").Single(b => b.TextContent.Trim() == "Agregar").Click();

            cut.Find("#buscarnit").Change("900123");
            cut.Find("button.bg-white").Click();
            cut.WaitForAssertion(() => Assert.Contains("Agro SAS", cut.Find("tr.rz-data-row").TextContent));
            Assert.Equal(4, Entorno.Uno<int>("SELECT tipo_id FROM propietarios WHERE documento = '900123'"));

            cut.FindAll("button").Single(b => b.TextContent.Trim() == "Editar").Click();
            cut.Find("input[maxlength='30']").Change("Agro Andes SAS");
            cut.FindAll("button").Single(b => b.TextContent.Trim() == "Actualizar").Click();

            Assert.Equal("Agro Andes SAS", Entorno.Uno<string>("SELECT nombre FROM propietarios WHERE documento = '900123'"));
        }

        [Fact]
        public void Buscar_un_documento_desconocido_vacia_la_grilla()
        {
            using var ctx = Entorno.Contexto();
            Entorno.Ejecutar("INSERT INTO propietarios (documento, tipo_id, nombre) VALUES ('111', 1, 'Ana')");
            var cut = ctx.Render<Pinfractores>();
            cut.WaitForAssertion(() => Assert.Single(cut.FindAll("tr.rz-data-row")));

            cut.Find("#buscarnit").Change("999");
            cut.Find("button.bg-white").Click();

            cut.WaitForAssertion(() => Assert.Empty(cut.FindAll("tr.rz-data-row")));
        }
    }
}
