/*
 * bUnit tests of the Consulta page. They cover a search by property code and the owners and
 * processes it shows. They also cover PDF attachments, which are saved both to the documentos
 * table and to the documents folder, and deletion allowed by role. The last test covers the lookup
 * dialog, which finds a code from an owner's document.
 */
using Bunit;
using Coactivos_Predial.Pages.PConsulta;
using Coactivos_Predial.Shared.Components;
using Microsoft.AspNetCore.Components.Forms;
using Xunit;

namespace Coactivos_Predial.Tests
{
    public class ConsultaTests
    {
        /// <summary>
        /// Renders the page, types the code, and clicks the first button beside the search box.
        /// </summary>
        private static async Task<IRenderedComponent<Consulta>> Buscar(BunitContext ctx, string codigo)
        {
            var cut = ctx.Render<Consulta>();
            await cut.Escribir("#comparendoBusqueda", codigo);
            await cut.ClicEn("div.input-group-append button:first-of-type");
            return cut;
        }

        /// <summary>
        /// Seeds property 0101 with two owners: 111, with tipo_id 1, and 222, with tipo_id 4.
        /// </summary>
        private static void Predio()
        {
            Entorno.Ejecutar(@"INSERT INTO predios (codigo, tipo, cedula, nombre, dir, avaluo, estado) VALUES ('0101', 1, '111', 'ANA RUIZ', 'CALLE 1', 90000000, 1);
                INSERT INTO propietarios (documento, tipo_id, nombre) VALUES ('111', 1, 'ANA RUIZ'), ('222', 4, 'LUIS GOMEZ');
                INSERT INTO predio_propietarios VALUES ('0101', '111'), ('0101', '222');");
        }

        [Fact]
        public async Task Un_codigo_conocido_muestra_el_predio_sus_procesos_y_propietarios()
        {
            using var ctx = Entorno.Contexto();
            Predio();
            Entorno.Ejecutar("INSERT INTO procesos (codigo, resolucion, fecha_mdto, estado, fecha_proc) VALUES ('0101', '7', '2026-03-05', 1, '2026-03-05')");
            // With exento set, the first of the two check inputs is expected to be checked and the
            // second not.
            Entorno.Ejecutar("UPDATE predios SET exento = true");

            var cut = await Buscar(ctx, "0101");

            Assert.Contains("ANA RUIZ", cut.Markup);
            Assert.Equal(new[] { true, false }, cut.FindAll("input[name='check']").Select(c => c.HasAttribute("checked")));
            Assert.Contains("Cedula Ciudadania", cut.Markup);
            // Resolution 7 and day 05 of the 2026-03-05 process date must appear in the summary
            // line.
            Assert.Contains("MANDAMIENTO DE PAGO RESOL: 7 DEL : 05", cut.Markup);
            await cut.Clic("Procesos Activos");
            Assert.Contains("MANDAMIENTO DE PAGO", cut.Find("tr.rz-data-row").TextContent);
            await cut.Clic("Lista De Propietarios");
            // The third cell of each owner row holds the name.
            Assert.Equal(new[] { "ANA RUIZ", "LUIS GOMEZ" }, cut.FindAll("tr.rz-data-row").Select(f => f.Children[2].TextContent.Trim()));
        }

        [Fact]
        public async Task Un_codigo_desconocido_o_vacio_da_una_alerta()
        {
            using var ctx = Entorno.Contexto();

            var cut = await Buscar(ctx, "9999");
            // Clearing the box and searching again must give a second, different alert. Alerts are
            // kept in the order they are raised.
            await cut.Escribir("#comparendoBusqueda", "");
            await cut.ClicEn("div.input-group-append button:first-of-type");

            Assert.Equal(new[] { "Predio No Encontrado, Por Favor Verifique.", "Por favor, ingresa un valor en el campo comparendo." }, Entorno.Alertas(ctx));
            // With no property found, the upload button stays disabled.
            Assert.NotNull(cut.FindAll("button").Single(b => b.TextContent.Contains("Cargar Pdf")).GetAttribute("disabled"));
        }

        [Fact]
        public async Task Anexar_un_pdf_guarda_la_fila_y_el_archivo()
        {
            using var ctx = Entorno.Contexto();
            Predio();
            var cut = await Buscar(ctx, "0101");

            await cut.Clic("Cargar Pdf");
            await cut.Escribir("input[maxlength='40']", "Acta de embargo");
            cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(new byte[] { 37, 80, 68, 70 }, "acta.pdf"));
            await cut.Clic("Grabar");

            // The stored file name is the code, an underscore, and the uploaded name.
            Assert.Equal("0101_acta.pdf", Entorno.Uno<string>("SELECT archivo FROM documentos WHERE codigo_predial = '0101' AND nombre = 'Acta de embargo'"));
            Assert.Equal(new byte[] { 37, 80, 68, 70 }, File.ReadAllBytes(Path.Combine(Entorno.Carpeta, "0101_acta.pdf")));
            Assert.Contains("Acta de embargo", cut.Find("tr.rz-data-row").TextContent);
        }

        [Fact]
        public async Task Un_pdf_que_no_se_escribe_no_deja_fila()
        {
            using var ctx = Entorno.Contexto();
            Predio();
            var cut = await Buscar(ctx, "0101");

            await cut.Clic("Cargar Pdf");
            await cut.Escribir("input[maxlength='40']", "Acta grande");
            // The file is one byte over four mebibytes. The test expects the write to fail, no row
            // to remain, and an error alert to appear.
            cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(new byte[4 * 1024 * 1024 + 1], "grande.pdf"));
            await cut.Clic("Grabar");

            Assert.Equal(0, Entorno.Uno<int>("SELECT count(*) FROM documentos"));
            Assert.False(File.Exists(Path.Combine(Entorno.Carpeta, "0101_grande.pdf")));
            Assert.Contains(Entorno.Alertas(ctx), a => a.StartsWith("Error al guardar el archivo"));
        }

        /// <summary>
        /// Role 2 deletes both the row and the file. Role 1 keeps both and gets the permission
        /// alert.
        /// </summary>
        [Theory]
        [InlineData("2", false)]
        [InlineData("1", true)]
        public async Task Solo_el_rol_2_elimina_un_documento(string rol, bool queda)
        {
            using var ctx = Entorno.Contexto("admin", rol, 1);
            Predio();
            Entorno.Ejecutar("INSERT INTO documentos (codigo_predial, nombre, fecha, archivo) VALUES ('0101', 'Acta', now(), '0101_acta.pdf')");
            // The folder is recreated here because Contexto deletes it while cleaning.
            Directory.CreateDirectory(Entorno.Carpeta);
            File.WriteAllBytes(Path.Combine(Entorno.Carpeta, "0101_acta.pdf"), new byte[] { 1 });
            var cut = await Buscar(ctx, "0101");

            // Clicks the button whose trimmed text ends with "delete".
            await cut.Clic("delete");

            Assert.Equal(queda, Entorno.Uno<int>("SELECT count(*) FROM documentos") == 1);
            Assert.Equal(queda, File.Exists(Path.Combine(Entorno.Carpeta, "0101_acta.pdf")));
            Assert.Equal(queda, Entorno.Alertas(ctx).Contains("No tienes permisos para eliminar documentos"));
        }

        [Fact]
        public async Task La_busqueda_por_documento_pone_el_codigo_en_la_pagina()
        {
            using var ctx = Entorno.Contexto();
            Predio();
            var cut = ctx.Render<Consulta>();
            // The dialog is rendered separately so the test can reach its markup while the page
            // waits for the dialog's result.
            var dialogo = ctx.Render<Busqueda>();

            // This is not awaited, because the click's handler waits for the dialog to return a
            // selection.
            var abierto = cut.ClicEn("div.input-group-append button:nth-of-type(2)");
            await dialogo.Escribir("input", "222");
            await dialogo.Clic("Buscar");
            Assert.Contains("CALLE 1", dialogo.Find("tr.rz-data-row").TextContent);
            await dialogo.Clic("Seleccionar");
            // Completes once Seleccionar closes the dialog and the page takes the chosen code. Ten
            // seconds bound the wait.
            await abierto.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.Equal("0101", cut.Find("#comparendoBusqueda").GetAttribute("value"));
        }
    }
}
