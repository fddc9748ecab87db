/*
 * bUnit tests of the Pinfractores page. They add, find, edit and page owners, checking the
 * database after each step.
 */
using Bunit;
using Coactivos_Predial.Pages.PInfractores;
using Xunit;

namespace Coactivos_Predial.Tests
{
    public class InfractoresTests
    {
        [Fact]
        public async Task Un_propietario_agregado_se_encuentra_por_su_documento_y_se_edita()
        {
            using var ctx = Entorno.Contexto();
            var cut = ctx.Render<Pinfractores>();

            // The first Radzen button opens the form for a new owner.
            await cut.ClicEn("button.rz-button");
            await cut.Escribir("select", "4");
            await cut.Escribir("input[maxlength='13']", "900123");
            await cut.Escribir("input[maxlength='30']", "Agro SAS");
            await cut.Clic("Agregar");
            Assert.Contains("Agro SAS", cut.Find("tr.rz-data-row").TextContent);

            // Adding the same document a second time must fail with an alert rather than create a
            // second row.
            await cut.ClicEn("button.rz-button");
            await cut.Escribir("input[maxlength='13']", "900123");
            await cut.Clic("Agregar");
            Assert.Contains("No se pudo agregar el propietario.", Entorno.Alertas(ctx));
            // Closes the form that the failed add left open.
            await cut.Clic("Cerrar");

            await cut.Escribir("#buscarnit", "900123");
            // The white button runs the search for the document typed in #buscarnit.
            await cut.ClicEn("button.bg-white");
            Assert.Contains("Agro SAS", cut.Find("tr.rz-data-row").TextContent);
            Assert.Equal(4, Entorno.Uno<int>("SELECT tipo_id FROM propietarios WHERE documento = '900123'"));

            await cut.Clic("Editar");
            await cut.Escribir("input[maxlength='30']", "Agro Andes SAS");
            await cut.Clic("Actualizar");

            Assert.Equal("Agro Andes SAS", Entorno.Uno<string>("SELECT nombre FROM propietarios WHERE documento = '900123'"));

            // Editing and then closing without Actualizar must leave the shown row unchanged.
            await cut.Clic("Editar");
            await cut.Escribir("input[maxlength='30']", "Sin Guardar");
            await cut.Clic("Cerrar");
            Assert.Contains("Agro Andes SAS", cut.Find("tr.rz-data-row").TextContent);
        }

        [Fact]
        public void La_grilla_pagina_todos_los_propietarios()
        {
            using var ctx = Entorno.Contexto();
            // Inserts owners numbered 1 to 9, and the pager summary must count all nine.
            Entorno.Ejecutar("INSERT INTO propietarios (documento, nombre) SELECT g::text, 'Dueño ' || g FROM generate_series(1, 9) g");
            var cut = ctx.Render<Pinfractores>();

            cut.WaitForAssertion(() => Assert.Contains("(9 items)", cut.Markup));
        }

        [Fact]
        public async Task Buscar_un_documento_desconocido_vacia_la_grilla()
        {
            using var ctx = Entorno.Contexto();
            Entorno.Ejecutar("INSERT INTO propietarios (documento, tipo_id, nombre) VALUES ('111', 1, 'Ana')");
            var cut = ctx.Render<Pinfractores>();
            cut.WaitForAssertion(() => Assert.Single(cut.FindAll("tr.rz-data-row")));

            // An unknown document leaves the grid empty instead of keeping the earlier list.
            await cut.Escribir("#buscarnit", "999");
            await cut.ClicEn("button.bg-white");

            Assert.Empty(cut.FindAll("tr.rz-data-row"));
        }
    }
}
