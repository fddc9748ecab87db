/*
 * bUnit tests of the Pimportacion page. A fixed-width roll file and comma-separated external
 * payment files are uploaded and shown in the grid. They are then processed into transactions,
 * predios, owners, and the links between them, with unreadable lines skipped.
 */
using Bunit;
using Coactivos_Predial.Pages.PImportacion;
using Microsoft.AspNetCore.Components.Forms;
using Xunit;

namespace Coactivos_Predial.Tests
{
    public class ImportacionTests
    {
        /// <summary>A roll line: the fields at the columns where Leer_plano reads them.</summary>
        private static string Linea(string codigo, char tipo, string cedula, string nombre, int avaluo)
        {
            // The line starts as 312 spaces, so unset columns read as blank and each field sits at
            // a fixed offset.
            var linea = new string(' ', 312).ToCharArray();
            void Poner(int desde, string valor) => valor.CopyTo(0, linea, desde, valor.Length);
            Poner(37, nombre);
            // A single character holds the owner type. In the assertions below, 'C' gives tipo 1
            // and 'N' gives tipo_id 4.
            linea[138] = tipo;
            Poner(139, cedula);
            Poner(151, "CALLE 1 # 2-3");
            Poner(253, "500");
            Poner(268, "120");
            // The appraisal is written as plain digits, with no separators.
            Poner(274, avaluo.ToString());
            Poner(297, codigo);
            return new string(linea);
        }

        [Fact]
        public async Task El_plano_se_muestra_y_Procesar_lo_lleva_a_predios()
        {
            using var ctx = Entorno.Contexto();
            var cut = ctx.Render<Pimportacion>();
            // The short middle line cannot fill the fixed columns, and the grid is expected to
            // show only the two full lines.
            string plano = Linea("0101", 'C', "111", "ANA RUIZ", 90000000) + "\n" + "LINEA CORTA\n"
                + Linea("0102", 'N', "900123", "AGRO SAS", 150000000) + "\n";

            cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText(plano, "plano.txt"));
            // The upload is read asynchronously, so the test waits for the rows instead of
            // checking once.
            cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("tr.rz-data-row").Count));
            await cut.Clic("Procesar");

            // Only one transaction exists after cleanup, so this query reads the import's
            // transaction.
            var transaccion = Entorno.Uno<(int, string, int)>("SELECT transaccion, tipo, cantidad FROM transacciones");
            Assert.Equal(("I", 2), (transaccion.Item2, transaccion.Item3));
            // The property takes this year as its vigencia and estado 1, and it points at the
            // import transaction.
            Assert.Equal(("ANA RUIZ", 1, 1, DateTime.Today.Year, transaccion.Item1),
                Entorno.Uno<(string, int, int, int, int)>("SELECT nombre, tipo, estado, vigencia, transaccion FROM predios WHERE codigo = '0101'"));
            Assert.Equal(("AGRO SAS", 4), Entorno.Uno<(string, int)>("SELECT nombre, tipo_id FROM propietarios WHERE documento = '900123'"));
            Assert.Equal(2, Entorno.Uno<int>("SELECT count(*) FROM predio_propietarios WHERE (codigo, documento) IN (('0101', '111'), ('0102', '900123'))"));
            Assert.Contains("Archivo Procesado.", Entorno.Alertas(ctx));
        }

        [Fact]
        public async Task Un_recaudo_con_fin_de_linea_CRLF_marca_pagado_el_predio()
        {
            using var ctx = Entorno.Contexto();
            Entorno.Ejecutar("INSERT INTO predios (codigo, nombre, estado) VALUES ('0101', 'ANA', 1), ('0102', 'LUIS', 1)");
            var cut = ctx.Render<Pimportacion>();
            await cut.Clic("Importar Recaudo Externo");

            // A single line ending in CRLF whose last field is the property code. Only that
            // property is expected to move to estado 2.
            string recaudo = "1,2026-12-01,10:00,2026-12-01,BANCO,PAGO,1000,0,1000,X,111,1,05001,77,0101\r\n";
            cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText(recaudo, "recaudo.csv"));
            cut.WaitForAssertion(() => Assert.Contains("0101", cut.Find("tr.rz-data-row").TextContent));
            await cut.Clic("Procesar");

            Assert.Equal(2, Entorno.Uno<int>("SELECT estado FROM predios WHERE codigo = '0101'"));
            Assert.Equal(1, Entorno.Uno<int>("SELECT estado FROM predios WHERE codigo = '0102'"));
        }

        [Fact]
        public async Task Una_fila_de_recaudo_ilegible_se_salta_y_se_avisa()
        {
            using var ctx = Entorno.Contexto();
            var cut = ctx.Render<Pimportacion>();
            await cut.Clic("Importar Recaudo Externo");

            // The first line has an unreadable date, so only the second line reaches
            // recaudo_externo and the alert counts one skipped line.
            string recaudo = "1,NO ES FECHA,10:00,2026-12-01,BANCO,PAGO,1000,0,1000,X,222,1,05001,76,0102\n"
                + "2,2026-12-01,10:00,2026-12-01,BANCO,PAGO,1000,0,1000,X,111,1,05001,77,0101\n";
            cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText(recaudo, "recaudo.csv"));

            cut.WaitForAssertion(() => Assert.Contains("0101", cut.Find("tr.rz-data-row").TextContent));
            Assert.Equal("0101", Entorno.Uno<string>("SELECT string_agg(comparendo, ',') FROM recaudo_externo"));
            Assert.Contains("1 líneas no se pudieron leer.", Entorno.Alertas(ctx));
        }
    }
}
