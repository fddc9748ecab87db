/*
 * A Blazor page with two tabs that load uploaded files into a store behind IimportadosService and
 * then ask that service to process them. The first tab reads a fixed-width text roll in two
 * passes. The first pass counts lines to size a progress bar. The second clears the stored rows,
 * cuts each line at set character positions into an Importados, adds it and reports failed lines
 * in a dialog. The second tab reads a comma-separated file of up to 500 KiB, clears stored rows,
 * turns each line of 15 or more fields into a Recaudo_Externo and reloads its grid after every
 * row; each tab's Procesar button confirms before calling the service, and the tab flags, counters
 * and isLoading are fields shared by the handlers and BuildRenderTree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Coactivos_Predial.Shared.Models;
using Coactivos_Predial.Shared.Services.SImportados;
using Microsoft.AspNetCore.Rewrite;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Coactivos_Predial.Shared.Services;
using Radzen;
using Radzen.Blazor;

namespace Coactivos_Predial.Pages.PImportacion;

/// <summary>
/// The page is served at /ImportacionPage, and its markup is built in code by BuildRenderTree and
/// the fragment helpers below.
/// </summary>
[Route("/ImportacionPage")]

public class Pimportacion : ComponentBase
    {
        [Inject]
        private TooltipService tooltipService { get; set; }
        [Inject]
        private IimportadosService ImportServices { get; set; }
        [Inject]
        private DialogService DialogService { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        /// <summary>
        /// Rows shown in the Predios grid. Mostrar_Plano replaces the whole list once an upload
        /// ends, and ImportadosGrid reads it at render time.
        /// </summary>
        public List<Importados> Itemlist { get; set; } = new List<Importados>();
        /// <summary>
        /// Rows shown in the Recaudo grid. Mostrar_rec replaces the list after every row a recaudo
        /// upload stores.
        /// </summary>
        public List<Recaudo_Externo> Itemlistrec { get; set; } = new List<Recaudo_Externo>();
        

        private IQueryable<Importados> data;
        private IQueryable<Recaudo_Externo> datarec;

        /// <summary>
        /// Set to true by ShowLoading and back to false once a list query answers. It is passed to
        /// both grids as IsLoading when they render.
        /// </summary>
        private bool isLoading;

        /// <summary>
        /// Starts with tab1 true, so the page opens on Predios. After any call to displayTabs,
        /// exactly one flag is true, and BuildRenderTree draws only the panel whose flag is set.
        /// </summary>
        private bool tab1 = true;
        private bool tab2 = false;

        /// <summary>
        /// On the first tab, bot shows the line-count bar and bot2 the busy bar. Procesar_Comp
        /// swaps them while the service works and swaps them back afterwards.
        /// </summary>
        private bool bot = true;
        private bool bot2 = false;

        /// <summary>
        /// value counts the lines stored by the current roll upload, and totalLineas counts every
        /// line in the file. They are the bar's Value and Max, so 250 stored out of 1000 fills a
        /// quarter.
        /// </summary>
        private double value;
        private int totalLineas;

        /// <summary>
        /// 2147483648 bytes is 2 GiB, the cap given to OpenReadStream for the roll. A larger file
        /// makes the read throw, which the outer catch in Leer_plano reports.
        /// </summary>
        private long maxFileSize = 2147483648;

        public string ruta = @"d:\plano_comp.txt";

        /// <summary>
        /// Predios column headers get the primary tint and Recaudo headers the secondary tint.
        /// </summary>
        private const string PrimaryHeader = "rz-background-color-primary-lighter";
        private const string SecondaryHeader = "rz-background-color-secondary-lighter";

        /// <summary>
        /// Draws the tab strip first, then only the active tab's panel. A tab button calls
        /// displayTabs, and its event callback re-renders the component so the other panel appears.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "ul");
            builder.AddAttribute(1, "class", "nav nav-tabs p-0 me-0");
            builder.AddAttribute(2, "id", "custom-content-below-tab");
            builder.AddAttribute(3, "role", "tablist");
            builder.OpenElement(4, "li");
            builder.AddAttribute(5, "class", "nav-item");
            builder.OpenElement(6, "button");
            builder.AddAttribute(7, "type", "button");
            builder.AddAttribute(8, "class", "nav-link " + (tab1 ? "active" : ""));
            builder.AddAttribute(9, "id", "pestañaLiquidacion");
            builder.AddAttribute(10, "data-toggle", "pill");
            builder.AddAttribute(11, "href", "#contenidoLiquidacion");
            builder.AddAttribute(12, "role", "tab");
            builder.AddAttribute(13, "aria-controls", "contenidoLiquidacion");
            builder.AddAttribute(14, "aria-selected", "true");
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => displayTabs(1)));
            builder.AddContent(16, "Importar Predios");
            builder.CloseElement();
            builder.CloseElement();
            // Sequence literals here don't follow markup order: the second button uses 171–179 and
            // the second panel 135–170. Each literal still appears once in this method.
            builder.OpenElement(171, "li");
            builder.AddAttribute(172, "class", "nav-item");
            builder.OpenElement(173, "button");
            builder.AddAttribute(174, "type", "button");
            builder.AddAttribute(175, "class", "nav-link " + (tab2 ? "active" : ""));
            builder.AddAttribute(176, "id", "pestañaRecaudo");
            builder.AddAttribute(177, "role", "tab");
            builder.AddAttribute(178, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => displayTabs(2)));
            builder.AddContent(179, "Importar Recaudo Externo");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            if (tab1)
            {
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "tab-pane " + (tab1 ? "show active" : ""));
                builder.AddAttribute(19, "id", "pestañaComp");
                builder.AddAttribute(20, "role", "tabpanel");
                builder.AddAttribute(21, "aria-labelledby", "pestañaResoluciones");
                builder.OpenElement(22, "section");
                builder.AddAttribute(23, "class", "content");
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "container-fluid");
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "row bg-transparent");
                // Choosing a file starts Leer_plano at once. Procesar then works on whatever the
                // last upload stored.
                builder.AddContent(28, FileInput("col-3", "Font-size:12px; border-radius:15px; height:35px;", Leer_plano));
                builder.AddContent(35, ProcessButton("col-2 ms-4", Procesar_Comp));
                // While Procesar_Comp runs, bot is false, so this bar is hidden and the busy bar
                // below takes its place.
                if (bot)
                {
                    builder.OpenElement(44, "div");
                    builder.AddAttribute(45, "class", "col ms-2 mt-2 p-0");
                    builder.OpenComponent<RadzenProgressBar>(46);
                    builder.AddAttribute(47, "Min", 0d);
                    // Max is the line count from the first read pass. Before any upload, both Max
                    // and Value are 0.
                    builder.AddAttribute(48, "Max", (double)totalLineas);
                    builder.AddAttribute(49, "Value", value);
                    // Writes a value reported by the bar back into the field that Leer_plano
                    // increments.
                    builder.AddAttribute(50, "ValueChanged", new Action<double>(v => value = v));
                    builder.CloseComponent();
                    builder.CloseElement();
                }
                if (bot2)
                {
                    builder.AddContent(51, BusyBar());
                }
                builder.CloseElement();
                builder.CloseElement();
                // The card wraps ImportadosGrid, which reads Itemlist each time it renders, so a
                // reload followed by a render shows the new rows.
                builder.AddContent(57, GridCard("row", "Importar Predios", ImportadosGrid()));
                builder.CloseElement();
                builder.CloseElement();
            }

            if (tab2)
            {
                builder.OpenElement(135, "div");
                builder.AddAttribute(136, "class", "tab-pane " + (tab2 ? "show active" : ""));
                builder.AddAttribute(137, "id", "pestañaPagos");
                builder.AddAttribute(138, "role", "tabpanel");
                builder.AddAttribute(139, "aria-labelledby", "pestañaResoluciones");
                builder.OpenElement(140, "section");
                builder.AddAttribute(141, "class", "content");
                builder.OpenElement(142, "div");
                builder.AddAttribute(143, "class", "container-fluid");
                builder.OpenElement(144, "div");
                builder.AddAttribute(145, "class", "row bg-transparent");
                // On this tab, Leer_Rec handles the upload and Procesar_Rec the processing.
                builder.AddContent(146, FileInput("col-2 ps-0 pe-3 me-5", "font-size:12px; border-radius:15px; height:35px;", Leer_Rec));
                builder.AddContent(153, ProcessButton("col-4 ms-4", Procesar_Rec));
                // Unlike the first tab, this busy bar is drawn whenever the tab is open, whether
                // or not anything is running.
                builder.AddContent(163, BusyBar());
                builder.CloseElement();
                builder.CloseElement();
                builder.AddContent(170, GridCard("row ", "Importar Recaudo Externo", RecaudoGrid()));
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Each helper numbers its frames from 0 again, because a RenderFragment added with
        /// AddContent renders as its own region. The handler becomes the InputFile's OnChange, so
        /// the chosen file arrives in InputFileChangeEventArgs.
        /// </summary>
        private RenderFragment FileInput(string colClass, string style, Func<InputFileChangeEventArgs, Task> onChange) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", colClass);
            builder.OpenComponent<InputFile>(2);
            builder.AddAttribute(3, "Style", style);
            builder.AddAttribute(4, "class", "btn btn-primary pull-right");
            builder.AddAttribute(5, "OnChange", EventCallback.Factory.Create(this, onChange));
            builder.CloseComponent();
            builder.CloseElement();
        };

        /// <summary>
        /// The given handler runs on click. Because it is wrapped in an EventCallback, the
        /// component re-renders when the returned task ends.
        /// </summary>
        private RenderFragment ProcessButton(string colClass, Func<Task> onClick) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", colClass);
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "type", "button");
            builder.AddAttribute(4, "Style", "font-size:12px; border-radius:15px;");
            builder.AddAttribute(5, "class", "btn btn-danger");
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddAttribute(7, "asp-route-id", "");
            builder.AddContent(8, "Procesar");
            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// An indeterminate bar with its number hidden, used while the length of the work isn't
        /// known.
        /// </summary>
        private static RenderFragment BusyBar() => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col ms-2 mt-2 p-0");
            builder.OpenComponent<RadzenProgressBar>(2);
            builder.AddAttribute(3, "Value", 100d);
            builder.AddAttribute(4, "ShowValue", false);
            builder.AddAttribute(5, "Mode", ProgressBarMode.Indeterminate);
            builder.CloseComponent();
            builder.CloseElement();
        };

        /// <summary>
        /// The title is concatenated into raw markup and so is rendered as HTML; both callers pass
        /// fixed text. The eight CloseElement calls match the eight divs opened, and the body sits
        /// in the innermost one.
        /// </summary>
        private static RenderFragment GridCard(string rowClass, string title, RenderFragment body) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-fluid pt-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", rowClass);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12 p-0");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card");
            builder.AddMarkupContent(8, "<div class=\"card-header p-0\" style=\"background-color: #112366; height: 31px;\"><h5 class=\"card-title ms-2 mt-1\" style=\"color:white\">" + title + "</h5></div>");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "row");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "col-12");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "card");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "card-body  mt-1");
            builder.AddContent(17, body);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// Grid setup shared by both tabs: 8 rows per page, sorting, column resizing and menu
        /// filtering, with column filters joined by Or so a row matching any one filter shows. Data
        /// is the list passed when the fragment is built.
        /// </summary>
        private RenderFragment Grid<TItem>(IEnumerable<TItem> items, RenderFragment columns) => builder =>
        {
            builder.OpenComponent<RadzenDataGrid<TItem>>(0);
            builder.AddAttribute(1, "AllowFiltering", true);
            builder.AddAttribute(2, "AllowColumnResize", true);
            builder.AddAttribute(3, "AllowAlternatingRows", false);
            builder.AddAttribute(4, "FilterMode", FilterMode.SimpleWithMenu);
            builder.AddAttribute(5, "AllowGrouping", false);
            builder.AddAttribute(6, "AllowSorting", true);
            builder.AddAttribute(7, "PageSize", 8);
            builder.AddAttribute(8, "AllowPaging", true);
            builder.AddAttribute(9, "PagerHorizontalAlign", HorizontalAlign.Left);
            builder.AddAttribute(10, "Data", items);
            builder.AddAttribute(11, "ColumnWidth", "350px");
            builder.AddAttribute(12, "LogicalFilterOperator", LogicalFilterOperator.Or);
            builder.AddAttribute(13, "ShowPagingSummary", true);
            // isLoading is read when this fragment renders, so the grid shows its loading state
            // only in a render that falls between ShowLoading and the reset.
            builder.AddAttribute(14, "IsLoading", isLoading);
            builder.AddAttribute(15, "Columns", columns);
            builder.CloseComponent();
        };

        /// <summary>
        /// Frozen is added only when true, and Template only when one is given. Without a template,
        /// the cell shows the Property value as it is.
        /// </summary>
        private static RenderFragment Column<TItem>(string property, string title, string width, bool filterable, bool frozen, string headerCss, RenderFragment<TItem> template = null) => builder =>
        {
            builder.OpenComponent<RadzenDataGridColumn<TItem>>(0);
            builder.AddAttribute(1, "Property", property);
            builder.AddAttribute(2, "Title", title);
            if (frozen)
            {
                builder.AddAttribute(3, "Frozen", true);
            }
            builder.AddAttribute(4, "Width", width);
            builder.AddAttribute(5, "Filterable", filterable);
            builder.AddAttribute(6, "HeaderCssClass", headerCss);
            if (template != null)
            {
                builder.AddAttribute(7, "Template", template);
            }
            builder.CloseComponent();
        };

        /// <summary>
        /// An 80px last column whose template renders nothing, so its cells stay empty. Recaudo
        /// passes null to keep the default header style.
        /// </summary>
        private static RenderFragment ActionColumn<TItem>(string headerCss) => builder =>
        {
            builder.OpenComponent<RadzenDataGridColumn<TItem>>(0);
            builder.AddAttribute(1, "Width", "80px");
            builder.AddAttribute(2, "FilterValue", false);
            if (headerCss != null)
            {
                builder.AddAttribute(3, "HeaderCssClass", headerCss);
            }
            builder.AddAttribute(4, "Template", (RenderFragment<TItem>)(item => content => { }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Property strings must match Importados member names. codigo is the only frozen and
        /// filterable column.
        /// </summary>
        private RenderFragment ImportadosGrid() => Grid(Itemlist, columns =>
        {
            columns.AddContent(0, Column<Importados>("codigo", "Código Predial", "190px", true, true, PrimaryHeader));
            columns.AddContent(1, Column<Importados>("nombre", "Nombre Propietario", "120px", false, false, PrimaryHeader));
            columns.AddContent(2, Column<Importados>("dir", "Dirección", "200px", false, false, PrimaryHeader));
            columns.AddContent(3, Column<Importados>("cedula", "Documento", "160px", false, false, PrimaryHeader));
            columns.AddContent(4, Column<Importados>("avaluo", "Avaluo catastral", "160px", false, false, PrimaryHeader,
                item => cell =>
                {
                    cell.OpenElement(0, "span");
                    // Formats avaluo as currency in the current culture.
                    cell.AddContent(1, item.avaluo.ToString("C"));
                    cell.CloseElement();
                }));
            columns.AddContent(5, ActionColumn<Importados>(PrimaryHeader));
        });

        /// <summary>
        /// comparendo is the only frozen and filterable column, and efectivo is shown under the
        /// title Valor.
        /// </summary>
        private RenderFragment RecaudoGrid() => Grid(Itemlistrec, columns =>
        {
            columns.AddContent(0, Column<Recaudo_Externo>("comparendo", "Comparendo", "160px", true, true, SecondaryHeader));
            columns.AddContent(1, Column<Recaudo_Externo>("fecha", "Fecha", "160px", false, false, SecondaryHeader));
            columns.AddContent(2, Column<Recaudo_Externo>("hora", "Hora", "200px", false, false, SecondaryHeader));
            columns.AddContent(3, Column<Recaudo_Externo>("infractor", "Infractor", "200px", false, false, SecondaryHeader));
            columns.AddContent(4, Column<Recaudo_Externo>("tipo_rec", "Tipo Recaudo", "160px", false, false, SecondaryHeader));
            columns.AddContent(5, Column<Recaudo_Externo>("cheque", "Cheque", "160px", false, false, SecondaryHeader));
            columns.AddContent(6, Column<Recaudo_Externo>("efectivo", "Valor", "160px", false, false, SecondaryHeader));
            columns.AddContent(7, ActionColumn<Recaudo_Externo>(null));
        });

        /// <summary>
        /// Numbers other than 1 and 2 leave both tabs as they are.
        /// </summary>
        public void displayTabs(int TabNumber)
        {
            // Setting one flag and clearing the other keeps exactly one panel rendered.
            switch (TabNumber)
            {
                case 1:
                    tab1 = true;
                    tab2 = false;
                    break;
                case 2:
                    tab1 = false;
                    tab2=true;
                    break;
            }
        }

        /// <summary>
        /// Counts the file's lines first so the bar's Max is known before any row is stored. It
        /// then clears the stored rows and stores one Importados per readable line, reloading the
        /// grid once at the end.
        /// </summary>
        private async Task Leer_plano(InputFileChangeEventArgs e)
{
    if(e != null && e.File !=null)
    {
        var archivo = e.File;  
        // Each upload starts its progress bar afresh.
        totalLineas = 0;
        value = 0;
        try
        {
            using (var stream = archivo.OpenReadStream(maxFileSize))
             {
                 using (var reader = new StreamReader(stream))
                 {
                     string linea;
                     
                     // Every line is counted, blank or unparsable ones too, so totalLineas is the
                     // file's full line count.
                     while ((linea = await reader.ReadLineAsync()) != null)
                     {
                         // Procesa cada línea
                         totalLineas++;
                     }
                     
                 }
             }
            // The file is opened again because the first stream has been read to its end and
            // disposed.
            using (var stream = archivo.OpenReadStream(maxFileSize))
             {
                 using (var reader = new StreamReader(stream))
                 {
                     string linea;
                     
                     // Stored rows are cleared only after the count pass succeeds, so a failure in
                     // that pass leaves the previous import in place.
                     ImportServices.DeleteAll();

                     while ((linea = await reader.ReadLineAsync()) != null)
                     {
                         // Procesa cada línea
                         Importados records = new();
                         // A line that is too short, or has a number that won't parse, throws
                         // inside this try. It is logged and skipped without raising value, so it
                         // counts toward the failure total.
                         try
                         {
                            // Fields are cut at fixed zero-based positions. codigo takes
                            // characters 297 to 311, so any line shorter than 312 characters
                            // throws here before anything else is read.
                            records.codigo = linea.Substring(297,15);
                            records.cedula = linea.Substring(139,12);
                            records.nombre = linea.Substring(37,60);
                            records.dir = linea.Substring(151,60);
                            // A single character at position 138 gives the owner type.
                            String tip = linea.Substring(138,1);
                            // float.Parse and int.Parse use the current culture and allow spaces
                            // around the digits, but a field that is all blanks throws.
                            records.avaluo = float.Parse(linea.Substring(274,14));
                            records.area_tet = int.Parse(linea.Substring(253,14));
                            records.area_con = int.Parse(linea.Substring(268,6));

                            // 'C' sets tipo to 1 and 'N' sets it to 4. Any other character leaves
                            // tipo as a new Importados has it.
                            if(tip == "C")
                            {
                                records.tipo = 1;
                            }
                            if(tip == "N")
                            {
                                records.tipo = 4;
                            }
                            
                            // The roll does not carry these fields, so each imported row gets the
                            // same fixed values.
                            records.matricula = "SIN MATRICULA";
                            records.estado = 1;
                            records.municipio = false;
                            records.exento = false;
                            records.estrato = "1";
                            records.zona = "A";
                            records.desenglobo = false;
                                             
                            // Each Add is awaited before the next line is read, so rows are stored
                            // in file order, and a failing Add also lands in the catch below.
                            await ImportServices.Add(records);
                            // value rises only after a successful Add, and StateHasChanged moves
                            // the bar one step per stored line.
                            value++;
                            StateHasChanged();
                         }
                         catch(Exception ex)
                         {
                            Console.WriteLine("Error al procesar la línea: " + ex.Message);
                         } 
                     }
                 }
             }
             Console.WriteLine("Procesamiento del archivo completo.");
            // The grid list is reloaded once, after the last line, so it shows exactly what was
            // stored.
            await Mostrar_Plano();
            // value counts the stored lines; the user is told how many could not be read.
            if (value < totalLineas)
            {
                // Renders the final bar and grid before the dialog opens.
                StateHasChanged();
                // With 1000 lines of which 3 were too short, value ends at 997, so the alert says
                // 3 lines could not be read.
                await DialogService.Alert($"{totalLineas - value} líneas no se pudieron leer.", "Importar Plano", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
            }
        }
        catch (Exception ex)
        {
            // This catches failures to open or read the file, and anything the service throws
            // outside the per-line try.
            Console.WriteLine("Error al leer el archivo: " + ex.Message);
            await DialogService.Alert("Error al leer el archivo: " + ex.Message, "Importar Plano", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
        }
    }
}

/// <summary>
/// Reads the whole CSV at once under a 500 KiB cap (512000 bytes), clears the stored recaudo rows,
/// then stores one Recaudo_Externo for each line that parses.
/// </summary>
private async Task Leer_Rec(InputFileChangeEventArgs e)
{
    if(e != null && e.File !=null)
    {
        var archivo = e.File;  
        // Rows whose date or numbers can't be read are skipped and counted.
        int malas = 0;
        try
        {
            using (var stream = archivo.OpenReadStream(512000))
            using (var reader = new StreamReader(stream))
            {
                // The whole file is held in one string before any row is stored.
                var lines = await reader.ReadToEndAsync();
                // A final newline yields an empty entry, which the length check drops.
                var data =lines.Split('\n');
                // Clearing happens only after the file was read in full.
                ImportServices.DeleteRec();
                foreach (var line in data)
                {
                    // Fields are split on every comma, with no quoting, so a comma inside a value
                    // moves the later fields along by one.
                    var fields = line.Split(',');
                    // Indices up to 14 are read, so fewer than 15 fields skips the line silently,
                    // without adding to malas.
                    if (fields.Length >= 15)
                    {
                        Recaudo_Externo rec_records = new();
                        // Trimmed: with CRLF endings the last field, the property code, keeps a '\r'.
                        rec_records.comparendo = fields[14].Trim();
                        // infractor is kept untrimmed, unlike comparendo.
                        rec_records.infractor = fields[10];
                        // A bad date or number skips only its own row, as the roll does with a bad
                        // line; the rows after it are still read.
                        try
                        {
                            // DateTime.Parse and double.Parse follow the current culture. A header
                            // row with 15 or more names fails here and counts as one bad line.
                            rec_records.fecha = DateTime.Parse(fields[1]);
                            rec_records.fecha_real = fields[3];
                            rec_records.hora =  fields[2];
                            rec_records.efectivo= double.Parse(fields[6]);
                            rec_records.cheque = double.Parse(fields[7]);
                            rec_records.vlr_adicional = 0;
                            rec_records.tipo_rec = int.Parse(fields[11]);
                            rec_records.otro = fields[9];
                            rec_records.cod_canal =  fields[4];
                            rec_records.divipo = fields[12];
                            rec_records.recaudo = double.Parse(fields[8]);
                            rec_records.descrip = fields[5];
                            rec_records.num_con = fields[13];
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Error al procesar la línea: " + ex.Message);
                            malas++;
                            continue;
                        }
                        // Only rows whose every parse succeeded reach this point.
                        ImportServices.Addrec(rec_records);

                        // The grid list is reloaded after every stored row, so n good rows mean n
                        // list queries and n visible updates.
                        await Mostrar_rec();
                    
                    }
                }
            }
            Console.WriteLine("Procesamiento del archivo completo.");
            // malas counts only lines of 15 or more fields that failed to parse.
            if (malas > 0)
            {
                StateHasChanged();
                await DialogService.Alert($"{malas} líneas no se pudieron leer.", "Importar Recaudo", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
            }
        }
        catch (Exception ex)
        {
            // A file over the cap, or a failing service call, ends the import here; the user is
            // told.
            Console.WriteLine("Error al leer el archivo: " + ex.Message);
            await DialogService.Alert("Error al leer el archivo: " + ex.Message, "Importar Recaudo", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
        }
    }
}
/// <summary>
/// Only an explicit "Si" (true) goes on. "No" or a dialog closed some other way gives false or
/// null, and nothing happens.
/// </summary>
private async Task Procesar_Comp()
{
    bool? opcion = await DialogService.Confirm("Esta seguro..?", "Procear Archivo",
        new ConfirmOptions() { OkButtonText = "Si", CancelButtonText = "No"});
    if (opcion == true)
    {
        // The busy bar replaces the line bar and is rendered before the service call, so it stays
        // visible for the whole wait.
        bot2 = true;
        bot = false;
        StateHasChanged();
        await ImportServices.Procesa_Comp(1);
        await DialogService.Alert("Archivo Procesado.", "Importar Plano", new AlertOptions() { OkButtonText = "Ok", Style="border-radius:30px;" });
        // The bars are swapped back only after the alert has been closed.
        bot = true;
        bot2 = false;
        StateHasChanged();
    }
}
/// <summary>
/// Same confirmation as Procesar_Comp, but with no busy bar and no closing alert. It returns when
/// the service call finishes.
/// </summary>
private async Task Procesar_Rec()
{
    bool? opcion = await DialogService.Confirm("Esta seguro..?", "Procear Archivo",
        new ConfirmOptions() { OkButtonText = "Si", CancelButtonText = "No"});
    if (opcion == true)
    {
        await ImportServices.Procesa_Rec(1);
    }
}

/// <summary>
/// Nothing is loaded at start-up, so both grids stay empty until an upload reloads their list.
/// </summary>
protected override async Task OnInitializedAsync()
    {
        
    }

    /// <summary>
    /// Shows the loading state, fetches the stored rows and swaps them into Itemlist. The render
    /// that follows this handler shows the new rows with loading off.
    /// </summary>
    private async Task Mostrar_Plano()
    {
        await ShowLoading();
        Itemlist = await ImportServices.GetList();
        isLoading = false;
        data = Itemlist.AsQueryable<Importados>();
    }
    /// <summary>
    /// Same steps as Mostrar_Plano for the recaudo list. Leer_Rec calls it once per stored row.
    /// </summary>
    private async Task Mostrar_rec()
    {
        await ShowLoading();
        Itemlistrec = await ImportServices.GetListRec();
        isLoading = false;
        datarec = Itemlistrec.AsQueryable<Recaudo_Externo>();
    }

    private async Task ShowLoading()
    {
        // Task.Yield lets a render happen with IsLoading true. The caller resets the flag once
        // the list query has answered.
        isLoading = true;
        await Task.Yield();
    }
}
