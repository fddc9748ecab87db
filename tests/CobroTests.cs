/*
 * bUnit tests that drive the Persuasivo and Pcoactivos pages against the test database and then
 * check the rows that were written. Each test starts from Entorno.Contexto, which empties the
 * tables, then seeds properties through Predios and clicks buttons by their text.
 */
using Bunit;
using Coactivos_Predial.Pages.PCoctivos;
using Coactivos_Predial.Pages.PPersuasivos;
using Coactivos_Predial.Shared.Services;
using Xunit;

namespace Coactivos_Predial.Tests
{
    /// <summary>Persuasive, then enforced collection: the Persuasivo and Pcoactivos pages.</summary>
    public class CobroTests
    {
        /// <summary>
        /// The seeded rows use this year and the previous year, so the vigencia filter keeps only
        /// 0101 whatever year the tests run.
        /// </summary>
        private static readonly int Vigencia = DateTime.Today.Year;

        /// <summary>
        /// Seeds one import transaction, which is number 1 after the identity restart, and three
        /// properties. Two are pending with estado 1. Property 0103 has estado 2, so it never
        /// appears as a candidate. Property 0102 is dated 400 days back, so the date filter leaves
        /// it out.
        /// </summary>
        private static void Predios()
        {
            Entorno.Ejecutar(@"INSERT INTO transacciones (tipo, fecha, cantidad) VALUES ('I', CURRENT_DATE, 2);
                INSERT INTO predios (codigo, cedula, nombre, avaluo, estado, vigencia, fecha, transaccion) VALUES
                ('0101', '111', 'ANA RUIZ', 90000000, 1, @Vigencia, CURRENT_DATE, 1),
                ('0102', '222', 'LUIS GOMEZ', 50000000, 1, @Vigencia - 1, CURRENT_DATE - 400, 1),
                ('0103', '333', 'PAGADO', 10000000, 2, @Vigencia, CURRENT_DATE, 1)", new { Vigencia });
        }

        /// <summary>
        /// Reads the first cell of each data row, which holds the property code in the grids these
        /// tests inspect.
        /// </summary>
        private static List<string> Codigos<T>(IRenderedComponent<T> cut) where T : Microsoft.AspNetCore.Components.IComponent
        {
            return cut.FindAll("tr.rz-data-row").Select(f => f.Children[0].TextContent.Trim()).ToList();
        }

        [Fact]
        public async Task Un_predio_pasa_de_persuasivo_a_coactivo()
        {
            using var ctx = Entorno.Contexto();
            Predios();
            var persuasivo = ctx.Render<Persuasivo>();
            await persuasivo.Clic("Consultar");
            Assert.Equal(new[] { "0101", "0102" }, Codigos(persuasivo));

            // Processing both candidates writes their persuasivo rows, so the next query finds
            // none.
            await persuasivo.Clic("Pasar a Persuasivo");
            await persuasivo.Clic("Consultar");
            Assert.Empty(Codigos(persuasivo));
            // A cantidad of 2 picks out the transaction created by the click, because it counted
            // both candidates.
            int transaccion = Entorno.Uno<int>("SELECT transaccion FROM transacciones WHERE tipo = 'P' AND cantidad = 2");

            // Setting 0102 to estado 2 before the enforced step keeps it out of the coactivo, as
            // the last GetCoactivo assertion checks.
            Entorno.Ejecutar("UPDATE predios SET estado = 2 WHERE codigo = '0102'");
            var coactivo = ctx.Render<Pcoactivos>();
            await coactivo.Escribir("select", "4");
            // After option 4 is chosen, this opens the transaction lookup beside the number box.
            await coactivo.ClicEn("input[style='width:50px'] + div button");
            Assert.Contains(transaccion.ToString(), coactivo.Find("#detalleModal tr.rz-data-row").TextContent);
            await coactivo.Escribir("input[style='width:50px']", transaccion.ToString());
            await coactivo.Clic("Pasar a Coactivo");

            var procesos = await new PrediosService(Entorno.Datos).GetCoactivo("0101");
            var proceso = Assert.Single(procesos);
            Assert.Equal("MANDAMIENTO DE PAGO", proceso.nestado);
            // The process resolution holds the number of the 'C' transaction that the page
            // created.
            Assert.Equal(Entorno.Uno<int>("SELECT transaccion FROM transacciones WHERE tipo = 'C'").ToString(), proceso.resolucion);
            Assert.Empty(await new PrediosService(Entorno.Datos).GetCoactivo("0102"));
            Assert.Contains("Archivo Procesado.", Entorno.Alertas(ctx));
        }

        [Fact]
        public async Task Un_coactivo_fallido_quita_la_barra_y_avisa()
        {
            using var ctx = Entorno.Contexto();
            var cut = ctx.Render<Pcoactivos>();
            // The table is dropped after rendering, so the page loads normally and only the
            // processing click fails.
            Entorno.Ejecutar("DROP TABLE procesos");

            await cut.Clic("Pasar a Coactivo");

            Assert.Empty(cut.FindAll(".rz-progressbar"));
            Assert.Contains(Entorno.Alertas(ctx), a => a.StartsWith("Error al procesar"));
        }

        [Fact]
        public async Task La_vigencia_y_las_fechas_filtran_los_candidatos()
        {
            using var ctx = Entorno.Contexto();
            Predios();
            var cut = ctx.Render<Persuasivo>();

            await cut.Escribir("select", "2");
            await cut.Escribir("input[type='number']", Vigencia.ToString());
            await cut.Clic("Consultar");
            Assert.Equal(new[] { "0101" }, Codigos(cut));

            // Desde and Hasta start at DateTime.Now, time included: today's import still counts.
            await cut.Escribir("select", "3");
            await cut.Clic("Consultar");
            Assert.Equal(new[] { "0101" }, Codigos(cut));
        }

        [Fact]
        public async Task Las_transacciones_de_Persuasivo_son_las_importaciones()
        {
            using var ctx = Entorno.Contexto();
            Predios();
            // An extra 'P' transaction is seeded, and the lookup must leave it out. Only import
            // transaction number 1 is listed.
            Entorno.Ejecutar("INSERT INTO transacciones (tipo, fecha, cantidad) VALUES ('P', CURRENT_DATE, 9)");
            var cut = ctx.Render<Persuasivo>();

            await cut.Escribir("select", "4");
            await cut.ClicEn("input[style='width:50px'] + div button");

            var fila = Assert.Single(cut.FindAll("#detalleModal tr.rz-data-row"));
            Assert.Equal("1", fila.Children[0].TextContent.Trim());
        }
    }
}
