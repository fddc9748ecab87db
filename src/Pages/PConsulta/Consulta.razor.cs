/*
 * A Blazor page that looks up a property by its predial code and shows its details, its owners and
 * its active collection processes in three tabs, and lets a user attach, open and delete document
 * files for it. A search runs through obtenerLiquidacion: it replaces comp_obj with the service's
 * result, then fills the owner, process and document lists and enables the upload button. An
 * upload takes three steps. MostrarModal starts a fresh Documentos record, LoadFiles names the
 * chosen browser file after the property code, and Agregar_Pdf writes it through
 * GuardarArchivoEnSegundoPlano before storing the record. Muestra_Pdf fetches stored files over
 * HTTP and passes the bytes to the page's downloadFileFromStream script. Deletion goes through
 * PermisoEliminar, which checks a role claim before Elimina_Pdf runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Coactivos_Predial.Shared.Models;
using Microsoft.AspNetCore.Components.Authorization;
using System.Security.Claims;
using Coactivos_Predial.Shared.Services.SPropietarios;
using System.Net.Http;
using Microsoft.JSInterop;
using Coactivos_Predial.Shared.Components.ComponentServices.BusquedaService;
using Radzen;
using Coactivos_Predial.Shared.Services;
using Coactivos_Predial.Models;
using Radzen.Blazor;
using Microsoft.Extensions.Configuration;
using Coactivos_Predial.Shared.Services.SDatabase;
using Coactivos_Predial.Shared.Services.FileHandler;

namespace Coactivos_Predial.Pages.PConsulta
{
    /// <summary>
    /// The route has no parameters, so the page opens with nothing loaded; the property to show
    /// comes from the search box or from the search dialog.
    /// </summary>
    [Route("/Consultapage")]
    public class Consulta : ComponentBase
    {
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IpropietariosService propietariosService { get; set; }
        /// <summary>
        /// Despite its field name, this service handles the property side of the page. It serves
        /// the property lookup (GetMultasByComp), its processes (GetCoactivo) and the document
        /// records (GetPdfsByComp, Add_Docs, DeleteDocs).
        /// </summary>
        [Inject] private IPrediosService comparendoService { get; set; }
        /// <summary>
        /// Holds the code last picked in the search dialog; obtenercompare reads it through
        /// ObtenerUltimoComparendoCapturado once ShowBusqueda's dialog has closed.
        /// </summary>
        [Inject] private BusquedaService busquedaService { get; set; }
        [Inject] private DialogService dialogService { get; set; }
        /// <summary>
        /// GetStorageString("FileStorageTemplate") on this service yields the folder that uploads
        /// are written into and that Elimina_Pdf deletes from, so both paths must keep using the
        /// same key.
        /// </summary>
        [Inject] private IConnectionService _connectionService { get; set; }
        /// <summary>
        /// Read only by PermisoEliminar, which takes the current user's claims from it at the
        /// moment a delete is requested.
        /// </summary>
        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        /// <summary>
        /// Used by DescargarArchivo to fetch stored files from the page's own api/archivos
        /// endpoint.
        /// </summary>
        [Inject] private HttpClient _httpClient { get; set; }
        /// <summary>
        /// Calls the downloadFileFromStream function that BuildRenderTree places in a script
        /// element at the end of the page.
        /// </summary>
        [Inject] private IJSRuntime JSRuntime { get; set; }
        /// <summary>
        /// GetFiles on this service resolves a stored file name to the list of matching Archivo
        /// entries, used by Muestra_Pdf and GetArchivos.
        /// </summary>
        [Inject] private IArchivoService _archivoService { get; set; }
        [Inject] private IConfiguration config { get; set; }


        private readonly string _serverIp = "203.0.113.10";

        /// <summary>
        /// The property on screen and the model of the search form; its codigo is two-way bound to
        /// the search box. obtenerLiquidacion swaps in the looked-up object on success and blanks
        /// its fields on a miss, so every displayed value comes from here.
        /// </summary>
        public Coactivos_Predial.Models.Predios comp_obj { get; set; } = new Coactivos_Predial.Models.Predios();
        /// <summary>
        /// Processes of the current property, bound as Data of the grid on the second tab; replaced
        /// on each getprocesos call and emptied when a search finds nothing.
        /// </summary>
        public List<Procesos> procesoslist { get; set; } = new List<Procesos>();
        /// <summary>
        /// Owners of the current property, bound as Data of the grid on the third tab; replaced by
        /// getprop and emptied on a failed search.
        /// </summary>
        public List<Propietarios> propietlist { get; set; } = new List<Propietarios>();
        /// <summary>
        /// Document records for the current code, bound to the grid on the first tab; only GetPdfs
        /// replaces it, after each search, save and delete.
        /// </summary>
        private List<Documentos> listDocs = new List<Documentos>();
        /// <summary>
        /// The document record being built in the upload modal. MostrarModal replaces it, the modal
        /// inputs fill nombre and fecha, and LoadFiles sets archivo. Agregar_Pdf then writes the
        /// file and stores this record.
        /// </summary>
        private Documentos Docsobj = new Documentos();
        /// <summary>
        /// Filled by GetArchivos with the file entries found for nombreArchivo; a null result from
        /// the service leaves the previous list in place.
        /// </summary>
        public List<Archivo> archivo = new List<Archivo>();

        /// <summary>
        /// Browser files accepted by the last LoadFiles call, held until
        /// GuardarArchivoEnSegundoPlano copies them to disk. They are cleared only at the start of
        /// an accepted selection, not after a save.
        /// </summary>
        private List<IBrowserFile> loadedFiles = new List<IBrowserFile>();
        /// <summary>
        /// 1024 * 1024 * 4 = 4,194,304 bytes. It is passed to OpenReadStream, which throws for a
        /// larger file; GuardarArchivoEnSegundoPlano catches that and shows it as an alert.
        /// </summary>
        private long maxFileSize = 1024 * 1024 * 4;
        /// <summary>
        /// With a limit of one, LoadFiles refuses any selection of two or more files and asks
        /// GetMultipleFiles for at most one.
        /// </summary>
        private int MaxAllowedFiles = 1;
        /// <summary>
        /// Messages from LoadFiles, listed in the modal under "Errores" while non-empty; LoadFiles
        /// clears them at the start of every selection.
        /// </summary>
        private List<string> errors = new();

        /// <summary>
        /// Prefix for stored file names. MostrarModal sets it to the property code before any file
        /// can be picked, so "acta.pdf" chosen for code "0102" is stored as "0102_acta.pdf".
        /// GetArchivos also searches by it.
        /// </summary>
        public string nombreArchivo = "NumeroComparendo";

        public string rutaparaarchivo;

        /// <summary>
        /// While true, the "Cargar Pdf" button is disabled. It starts true, turns false only after
        /// a property is found, and returns to true on a miss or on an exception during the search.
        /// </summary>
        private bool existe = true;
        private IQueryable<Procesos> datap;
        private IQueryable<Documentos> datacon;
        private IQueryable<Propietarios> dataprop;
        /// <summary>
        /// Passed as IsLoading to the process and owner grids; ShowLoading is the only code that
        /// changes it.
        /// </summary>
        private bool isLoading = false;
        public string ptotalFormated;
        public string mres;
        public string ptotalconrecFormated;
        public string pfechaFormated;
        private string pcomp;
        public string nentidad;
        public string nestado;
        private string error;

        /// <summary>
        /// Status summary shown in capitals in the panel of the first tab. Render calls ToUpper on
        /// it directly, so it must never be null; it starts as "" and is reset to "" on a failed
        /// search.
        /// </summary>
        public string nestado_proc = "";
        /// <summary>
        /// One of three tab flags; displayTabs keeps exactly one of tab1, tab2 and tab3 true. This
        /// one starts true, so the documents tab shows first.
        /// </summary>
        private bool tab1 = true;

        /// <summary>
        /// Switches the upload modal's CSS display between block and none. The modal stays in the
        /// render tree either way, so its inputs and the InputFile keep their state while hidden.
        /// </summary>
        private bool mostrarModal = false;

        private bool tab2;

        private bool tab3;

        public string xfile;

        /// <summary>
        /// A user may delete only with a claim of type ClaimTypes.Role whose value is exactly this
        /// string; the comparison is ordinal, with no trimming or case folding.
        /// </summary>
        private string requiredRole = "2";

        /// <summary>
        /// Result of the latest role check in PermisoEliminar; it is recomputed on every delete
        /// click, so a stale value is never used.
        /// </summary>
        private bool userHasAccess = false;

        /// <summary>
        /// Builds the whole page, including its own html, head and body elements, directly on the
        /// render tree builder. Each integer argument is a sequence number the renderer uses to
        /// match frames between renders, so each number must stay tied to one place in the markup.
        /// A new frame needs a number not used elsewhere in the method.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "html");
            __builder.AddMarkupContent(1, "<head><meta charset=\"UTF-8\">\r\n    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\">\r\n    <title>Coactivos-Predial</title></head>\r\n    ");
            __builder.OpenElement(2, "body");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "container-fluid bg-transparent");
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "row");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "col-12");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "card");
            __builder.OpenElement(11, "div");
            __builder.AddAttribute(12, "class", "card card-primary card-outline");
            __builder.AddMarkupContent(13, "<div class=\"card-header p-0\" style=\"background-color: #112366; height:31px;\"><h6 class=\"card-title  ms-2 mt-1\" style=\"color:white\">\r\n                                Consulta de Procesos\r\n                            </h6></div>\r\n                        ");
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "card-body mt-0 w-100");
            __builder.OpenElement(16, "div");
            __builder.AddAttribute(17, "class", "row p-1 mt-0");
            __builder.OpenElement(18, "div");
            __builder.AddAttribute(19, "class", "form-group p-0");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.EditForm>(20);
            __builder.AddAttribute(21, "method", "post");
            // Passing comp_obj as Model makes EditForm build a new EditContext whenever
            // obtenerLiquidacion swaps in a new object, because the model reference changes.
            __builder.AddAttribute(22, "Model", comp_obj);
            __builder.AddAttribute(23, "class", "p-0");
            // The form holds the search box and its two buttons, followed by three read-only
            // fields (identification type, document and owner name) taken from comp_obj.
            __builder.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((Microsoft.AspNetCore.Components.Forms.EditContext context) => (__builder2) => {
                __builder2.OpenElement(25, "div");
                __builder2.AddAttribute(26, "class", "row mt-0 w-100");
                __builder2.OpenElement(27, "div");
                __builder2.AddAttribute(28, "class", "col ms-2");
                __builder2.OpenElement(29, "div");
                __builder2.AddAttribute(30, "class", "form-group");
                __builder2.AddMarkupContent(31, "<h4 style=\"color:gray\">No. Predial</h4>\r\n                                                    ");
                __builder2.OpenElement(32, "div");
                __builder2.AddAttribute(33, "class", "input-group");
                __builder2.OpenElement(34, "input");
                __builder2.AddAttribute(35, "type", "text");
                __builder2.AddAttribute(36, "maxlength", "20");
                __builder2.AddAttribute(37, "class", "form-control");
                __builder2.AddAttribute(38, "id", "comparendoBusqueda");
                __builder2.AddAttribute(39, "name", "busqueda");
                // Value and onchange together form a two-way binding. The text reaches
                // comp_obj.codigo when the input fires change, on blur or Enter, so clicking the
                // search button after typing still sees the typed code.
                __builder2.AddAttribute(40, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(comp_obj.codigo));
                __builder2.AddAttribute(41, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => comp_obj.codigo = __value, comp_obj.codigo));
                __builder2.SetUpdatesAttributeName("value");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(42, "\r\n                                                        ");
                __builder2.OpenElement(43, "div");
                __builder2.AddAttribute(44, "class", "input-group-append");
                __builder2.OpenElement(45, "button");
                // The magnifier button starts the property search with whatever code the box
                // holds.
                __builder2.AddAttribute(46, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, obtenerLiquidacion));
                __builder2.AddAttribute(47, "class", "btn btn-primary");
                __builder2.AddAttribute(48, "style", "height: 28px; display: inline-flex; align-items: center;");
                __builder2.AddMarkupContent(49, "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" fill=\"currentColor\" class=\"bi bi-search\" viewBox=\"0 0 16 16\"><path d=\"M11.742 10.344a6.5 6.5 0 1 0-1.397 1.398h-.001c.03.04.062.078.098.115l3.85 3.85a1 1 0 0 0 1.415-1.414l-3.85-3.85a1.007 1.007 0 0 0-.115-.1zM12 6.5a5.5 5.5 0 1 1-11 0 5.5 5.5 0 0 1 11 0z\"></path></svg>");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(50, "\r\n\r\n                                                            ");
                __builder2.OpenElement(51, "button");
                // The three-dots button opens the search dialog through ShowBusqueda; the code
                // picked there lands in the box without starting a search.
                __builder2.AddAttribute(52, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ShowBusqueda));
                __builder2.AddAttribute(53, "class", "btn btn-primary");
                __builder2.AddAttribute(54, "style", "height:28px;");
                __builder2.AddMarkupContent(55, "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" fill=\"currentColor\" class=\"bi bi-three-dots\" viewBox=\"0 0 16 16\"><path d=\"M3 9.5a1.5 1.5 0 1 1 0-3 1.5 1.5 0 0 1 0 3m5 0a1.5 1.5 0 1 1 0-3 1.5 1.5 0 0 1 0 3m5 0a1.5 1.5 0 1 1 0-3 1.5 1.5 0 0 1 0 3\"></path></svg>");
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(56, "\r\n                                            ");
                __builder2.OpenElement(57, "div");
                __builder2.AddAttribute(58, "class", "col-2");
                __builder2.OpenElement(59, "div");
                __builder2.AddAttribute(60, "class", "form-group row");
                __builder2.AddMarkupContent(61, "<h4 style=\"color:gray\">Tipo Identificación</h4>\r\n                                                    ");
                __builder2.OpenElement(62, "div");
                __builder2.OpenComponent<Radzen.Blazor.RadzenText>(63);
                __builder2.AddAttribute(64, "TextStyle", Radzen.Blazor.TextStyle.Body1);
                __builder2.AddAttribute(65, "style", "font-size:12px");
                __builder2.AddAttribute(66, "class", "rz-color-on-primary-black");
                __builder2.AddAttribute(67, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(68, "b");
                    // The three form fields use the null-conditional operator, so a null value
                    // from the property object shows as empty text.
                    __builder3.AddContent(69, comp_obj?.ntipo);
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(70, "\r\n                                            ");
                __builder2.OpenElement(71, "div");
                __builder2.AddAttribute(72, "class", "col-2");
                __builder2.OpenElement(73, "div");
                __builder2.AddAttribute(74, "class", "form-group row");
                __builder2.AddMarkupContent(75, "<h4 style=\"color:gray\">Documento</h4>\r\n                                                    ");
                __builder2.OpenElement(76, "div");
                __builder2.OpenComponent<Radzen.Blazor.RadzenText>(77);
                __builder2.AddAttribute(78, "TextStyle", Radzen.Blazor.TextStyle.Body1);
                __builder2.AddAttribute(79, "class", "rz-color-on-primary-black");
                __builder2.AddAttribute(80, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(81, "b");
                    __builder3.AddContent(82, comp_obj?.cedula);
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(83, "\r\n                                            ");
                __builder2.OpenElement(84, "div");
                __builder2.AddAttribute(85, "class", "col");
                __builder2.OpenElement(86, "div");
                __builder2.AddAttribute(87, "class", "form-group row");
                __builder2.AddMarkupContent(88, "<h4 style=\"color:gray\">Propietaario</h4>\r\n                                                    ");
                __builder2.OpenElement(89, "div");
                __builder2.OpenComponent<Radzen.Blazor.RadzenText>(90);
                __builder2.AddAttribute(91, "TextStyle", Radzen.Blazor.TextStyle.Body1);
                __builder2.AddAttribute(92, "class", "rz-color-on-primary-black");
                __builder2.AddAttribute(93, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(94, "b");
                    __builder3.AddContent(95, comp_obj?.nombre);
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(96, "\r\n\r\n                            ");
            __builder.OpenElement(97, "ul");
            __builder.AddAttribute(98, "class", "nav nav-tabs p-0 me-0");
            __builder.AddAttribute(99, "id", "custom-content-below-tab");
            __builder.AddAttribute(100, "role", "tablist");
            __builder.OpenElement(101, "li");
            __builder.AddAttribute(102, "class", "nav-item");
            __builder.OpenElement(103, "button");
            __builder.AddAttribute(104, "type", "button");
            // Each tab button gets "active" from its own flag, so the highlighted tab always
            // matches the section rendered below.
            __builder.AddAttribute(105, "class", "nav-link " + (tab1 ? "active" : ""));
            __builder.AddAttribute(106, "id", "pestañaLiquidacion");
            __builder.AddAttribute(107, "data-toggle", "pill");
            __builder.AddAttribute(108, "href", "#contenidoLiquidacion");
            __builder.AddAttribute(109, "role", "tab");
            __builder.AddAttribute(110, "aria-controls", "contenidoLiquidacion");
            __builder.AddAttribute(111, "aria-selected", "true");
            // Each tab button calls displayTabs with its number and sets only flags; no data is
            // reloaded when switching tabs.
            __builder.AddAttribute(112, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => displayTabs(1)));
            __builder.AddMarkupContent(113, "<h4>Documentos Anexo</h4>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(114, "\r\n                                ");
            __builder.OpenElement(115, "li");
            __builder.AddAttribute(116, "class", "nav-item");
            __builder.OpenElement(117, "button");
            __builder.AddAttribute(118, "type", "button");
            __builder.AddAttribute(119, "class", "nav-link " + (tab2 ? "active" : ""));
            __builder.AddAttribute(120, "id", "pestañaLiquidacion");
            __builder.AddAttribute(121, "data-toggle", "pill");
            __builder.AddAttribute(122, "href", "#contenidoLiquidacion");
            __builder.AddAttribute(123, "role", "tab");
            __builder.AddAttribute(124, "aria-controls", "contenidoLiquidacion");
            __builder.AddAttribute(125, "aria-selected", "true");
            __builder.AddAttribute(126, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => displayTabs(2)));
            __builder.AddMarkupContent(127, "<h4>Procesos Activos</h4>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(128, "\r\n                                ");
            __builder.OpenElement(129, "li");
            __builder.AddAttribute(130, "class", "nav-item");
            __builder.OpenElement(131, "button");
            __builder.AddAttribute(132, "type", "button");
            __builder.AddAttribute(133, "class", "nav-link " + (tab3 ? "active" : ""));
            __builder.AddAttribute(134, "id", "pestañaLiquidacion");
            __builder.AddAttribute(135, "data-toggle", "pill");
            __builder.AddAttribute(136, "href", "#contenidoLiquidacion");
            __builder.AddAttribute(137, "role", "tab");
            __builder.AddAttribute(138, "aria-controls", "contenidoLiquidacion");
            __builder.AddAttribute(139, "aria-selected", "true");
            __builder.AddAttribute(140, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => displayTabs(3)));
            __builder.AddMarkupContent(141, "<h4>Lista De Propietarios</h4>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // Only the section of the active tab is rendered. The grids of the other tabs leave
            // the render tree and are created again when their tab is picked.
            if (tab1)
            {
                __builder.OpenElement(142, "div");
                __builder.AddAttribute(143, "class", "tab-content");
                __builder.AddAttribute(144, "id", "custom-content-below-tabContent");
                __builder.OpenElement(145, "div");
                __builder.AddAttribute(146, "class", "tab-pane fade show active p-0");
                __builder.AddAttribute(147, "id", "contenidoLiquidacion");
                __builder.AddAttribute(148, "role", "tabpanel");
                __builder.AddAttribute(149, "aria-labelledby", "pestañaLiquidacion");
                __builder.OpenElement(150, "div");
                __builder.AddAttribute(151, "class", "row");
                __builder.OpenElement(152, "div");
                __builder.AddAttribute(153, "class", "col-sm-8 border-3");
                __builder.OpenElement(154, "div");
                __builder.AddAttribute(155, "class", "card");
                __builder.OpenElement(156, "div");
                __builder.AddAttribute(157, "class", "card-body p-0");
                // Documents grid: five rows per page over listDocs, with sorting and grouping off
                // and every column unfilterable, so filtering is enabled with nothing to filter
                // on.
                __builder.OpenComponent<Radzen.Blazor.RadzenDataGrid<Documentos>>(158);
                __builder.AddAttribute(159, "AllowFiltering", true);
                __builder.AddAttribute(160, "AllowColumnResize", false);
                __builder.AddAttribute(161, "AllowAlternatingptotalcornecFRows", "false");
                __builder.AddAttribute(162, "FilterMode", Radzen.FilterMode.SimpleWithMenu);
                __builder.AddAttribute(163, "AllowGrouping", false);
                __builder.AddAttribute(164, "AllowSorting", false);
                __builder.AddAttribute(165, "PageSize", 5);
                __builder.AddAttribute(166, "AllowPaging", true);
                __builder.AddAttribute(167, "PagerHorizontalAlign", Radzen.HorizontalAlign.Left);
                __builder.AddAttribute(168, "Data", listDocs);
                __builder.AddAttribute(169, "ColumnWidth", "350px");
                __builder.AddAttribute(170, "LogicalFilterOperator", Radzen.LogicalFilterOperator.Or);
                __builder.AddAttribute(171, "ShowPagingSummary", true);
                __builder.AddAttribute(172, "IsLoading", false);
                __builder.AddAttribute(173, "Columns", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Documentos>>(174);
                    __builder2.AddAttribute(175, "Property", "num");
                    __builder2.AddAttribute(176, "Title", "Id");
                    __builder2.AddAttribute(177, "Frozen", true);
                    __builder2.AddAttribute(178, "Width", "75px");
                    __builder2.AddAttribute(179, "Filterable", false);
                    __builder2.AddAttribute(180, "HeaderCssClass", "rz-background-color-primary-lighter radzenHeaderFont");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(181, "\r\n                                                                ");
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Documentos>>(182);
                    __builder2.AddAttribute(183, "Property", "nombre");
                    __builder2.AddAttribute(184, "Title", "Nombre Documento");
                    __builder2.AddAttribute(185, "Width", "240px");
                    __builder2.AddAttribute(186, "Filterable", false);
                    __builder2.AddAttribute(187, "HeaderCssClass", "rz-background-color-primary-lighter");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(188, "\r\n                                                                ");
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Documentos>>(189);
                    __builder2.AddAttribute(190, "Property", "fecha");
                    __builder2.AddAttribute(191, "Title", "Fecha Cargue");
                    __builder2.AddAttribute(192, "Width", "100px");
                    __builder2.AddAttribute(193, "Filterable", false);
                    __builder2.AddAttribute(194, "HeaderCssClass", "rz-background-color-primary-lighter");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(195, "\r\n                                                                ");
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Documentos>>(196);
                    __builder2.AddAttribute(197, "Property", "imagen");
                    __builder2.AddAttribute(198, "Title", "Pdf  Eliminar");
                    __builder2.AddAttribute(199, "Width", "100px");
                    __builder2.AddAttribute(200, "Filterable", false);
                    __builder2.AddAttribute(201, "TextAlign", Radzen.TextAlign.Right);
                    __builder2.AddAttribute(202, "HeaderCssClass", "rz-background-color-primary-lighter");
                    // Every row gets two buttons. The PDF button passes only the stored file name
                    // to Muestra_Pdf. The delete button passes the whole record to
                    // PermisoEliminar, because Elimina_Pdf needs both its id and its file name.
                    __builder2.AddAttribute(203, "Template", (Microsoft.AspNetCore.Components.RenderFragment<Documentos>)((data) => (__builder3) => {
                        __builder3.OpenComponent<Radzen.Blazor.RadzenButton>(204);
                        __builder3.AddAttribute(205, "type", "button");
                        __builder3.AddAttribute(206, "Icon", "picture_as_pdf");
                        __builder3.AddAttribute(207, "Size", Radzen.ButtonSize.Small);
                        __builder3.AddAttribute(208, "ButtonStyle", Radzen.ButtonStyle.Primary);
                        __builder3.AddAttribute(209, "class", "rz-border-radius-1");
                        __builder3.AddAttribute(210, "Click", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (args) => { return Muestra_Pdf(data.archivo); }));
                        __builder3.AddAttribute(211, "Style", "margin-top: -2%;");
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(212, "\r\n                                                                        ");
                        __builder3.OpenComponent<Radzen.Blazor.RadzenButton>(213);
                        __builder3.AddAttribute(214, "type", "button");
                        __builder3.AddAttribute(215, "Icon", "delete");
                        __builder3.AddAttribute(216, "Size", Radzen.ButtonSize.Small);
                        __builder3.AddAttribute(217, "ButtonStyle", Radzen.ButtonStyle.Primary);
                        __builder3.AddAttribute(218, "class", "rz-border-radius-1");
                        __builder3.AddAttribute(219, "Click", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (args) => { return PermisoEliminar(data); }));
                        __builder3.AddAttribute(220, "Style", "margin-top: -2%;");
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(221, "\r\n                                            ");
                __builder.OpenElement(222, "div");
                __builder.AddAttribute(223, "class", "col-sm-4");
                __builder.OpenElement(224, "div");
                __builder.AddAttribute(225, "class", "container-fluid p-0");
                __builder.AddAttribute(226, "style", "background-color:#BBCCCD ");
                __builder.OpenElement(227, "div");
                __builder.AddAttribute(228, "class", "row p-2");
                __builder.OpenElement(229, "span");
                __builder.AddAttribute(230, "style", "font-size:13px; font-weight:bold");
                __builder.AddAttribute(231, "class", "text-black font-weight-bold ms-3 p-1");
                // ToUpper would throw on null, which is why every path that sets nestado_proc
                // gives it a string.
                __builder.AddContent(232, nestado_proc.ToUpper());
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(233, "\r\n                                                    ");
                __builder.OpenElement(234, "div");
                __builder.AddAttribute(235, "class", "row p-2 pt-0");
                __builder.OpenElement(236, "div");
                __builder.AddAttribute(237, "class", "col");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(238);
                __builder.AddAttribute(239, "TextStyle", Radzen.Blazor.TextStyle.Overline);
                __builder.AddAttribute(240, "class", "rz-color-on-primary-black rz-display-flex rz-mt-0 rz-ms-3 rz-mb-0");
                __builder.AddAttribute(241, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddContent(242, "Area Territorio");
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(243, "\r\n                                                            ");
                __builder.OpenElement(244, "span");
                __builder.AddAttribute(245, "style", "font-size:12px; font-weight:bold");
                __builder.AddAttribute(246, "class", "text-black font-weight-bold rz-ms-3 rz-mb-0");
                __builder.AddContent(247, $"{pfechaFormated} {comp_obj.area_tet}");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(248, "\r\n                                                        ");
                __builder.OpenElement(249, "div");
                __builder.AddAttribute(250, "class", "col me-0");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(251);
                __builder.AddAttribute(252, "TextStyle", Radzen.Blazor.TextStyle.Overline);
                __builder.AddAttribute(253, "class", "rz-color-on-primary-black rz-display-flex rz-mt-0 rz-mb-0");
                __builder.AddAttribute(254, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddContent(255, "Area construida");
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(256, "\r\n                                                            ");
                __builder.OpenElement(257, "span");
                __builder.AddAttribute(258, "style", "font-weight:bold");
                __builder.AddContent(259, comp_obj.area_con);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(260, "\r\n                                                    ");
                __builder.OpenElement(261, "div");
                __builder.AddAttribute(262, "class", "p-2 mt-0 pb-0");
                __builder.AddAttribute(263, "style", "background-color:#bcd8ff");
                __builder.OpenElement(264, "div");
                __builder.AddAttribute(265, "class", "row pb-0");
                __builder.AddAttribute(266, "style", "height:10em;");
                __builder.OpenElement(267, "div");
                __builder.AddAttribute(268, "class", "col me-0");
                __builder.OpenElement(269, "div");
                __builder.AddAttribute(270, "class", "border-radius-2");
                __builder.OpenElement(271, "dl");
                __builder.AddAttribute(272, "class", "dl-horizontal");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(273);
                __builder.AddAttribute(274, "TextStyle", Radzen.Blazor.TextStyle.Overline);
                __builder.AddAttribute(275, "class", "rz-color-on-primary-black rz-display-flex rz-mt-3 rz-ms-3 rz-mb-0");
                __builder.AddAttribute(276, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddContent(277, "No Matricula");
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(278, "\r\n                                                                        ");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(279);
                __builder.AddAttribute(280, "TextStyle", Radzen.Blazor.TextStyle.Body1);
                __builder.AddAttribute(281, "class", "rz-color-on-primary-black rz-ms-3");
                __builder.AddAttribute(282, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.OpenElement(283, "b");
                    __builder2.AddContent(284, comp_obj.matricula);
                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(285, "\r\n                                                                        ");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(286);
                __builder.AddAttribute(287, "TextStyle", Radzen.Blazor.TextStyle.Overline);
                __builder.AddAttribute(288, "class", "rz-color-on-primary-black rz-display-flex rz-ms-3 rz-mb-0");
                __builder.AddAttribute(289, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddContent(290, "Zona");
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(291, "\r\n                                                                        ");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(292);
                __builder.AddAttribute(293, "TextStyle", Radzen.Blazor.TextStyle.Body1);
                __builder.AddAttribute(294, "class", "rz-color-on-primary-black rz-ms-3");
                __builder.AddAttribute(295, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.OpenElement(296, "b");
                    __builder2.AddContent(297, comp_obj?.zona);
                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(298, "\r\n                                                                        ");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(299);
                __builder.AddAttribute(300, "TextStyle", Radzen.Blazor.TextStyle.Overline);
                __builder.AddAttribute(301, "class", "rz-color-on-primary-black rz-display-flex rz-ms-3 rz-mt-4 rz-mb-0");
                __builder.AddAttribute(302, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddContent(303, "Exento");
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(304, "\r\n                                                                        ");
                // The checkbox is raw markup with "checked" added when exento is true. Nothing
                // binds it, so a click changes only the box in the browser and never reaches
                // comp_obj.
                __builder.AddMarkupContent(305, "<dt><input type=\"checkbox\" class=\"ms-3\" name=\"check\"" + (comp_obj.exento ? " checked" : "") + "></dt>");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(306, "\r\n                                                            ");
                __builder.OpenElement(307, "div");
                __builder.AddAttribute(308, "class", "col me-0 ");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(309);
                __builder.AddAttribute(310, "TextStyle", Radzen.Blazor.TextStyle.Overline);
                __builder.AddAttribute(311, "class", "rz-color-on-primary-black rz-display-flex rz-mt-3 rz-mb-0");
                __builder.AddAttribute(312, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddContent(313, "Avaluo Catastral");
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(314, "\r\n                                                                ");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(315);
                __builder.AddAttribute(316, "TextStyle", Radzen.Blazor.TextStyle.Body1);
                __builder.AddAttribute(317, "class", "rz-color-danger");
                __builder.AddAttribute(318, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.OpenElement(319, "b");
                    // ToString("C") formats the assessed value as currency in the current thread's
                    // culture, so the symbol and separators follow the server or browser culture
                    // running the component.
                    __builder2.AddContent(320, comp_obj.avaluo.ToString("C"));
                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(321, "\r\n                                                                ");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(322);
                __builder.AddAttribute(323, "TextStyle", Radzen.Blazor.TextStyle.Overline);
                __builder.AddAttribute(324, "class", "rz-color-on-primary-black rz-display-flex rz-mb-0");
                __builder.AddAttribute(325, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddContent(326, "Estrato");
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(327, "\r\n                                                                ");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(328);
                __builder.AddAttribute(329, "TextStyle", Radzen.Blazor.TextStyle.Body1);
                __builder.AddAttribute(330, "class", "rz-color-on-primary-black");
                __builder.AddAttribute(331, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.OpenElement(332, "b");
                    __builder2.AddContent(333, comp_obj.estrato);
                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(334, "\r\n                                                                ");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(335);
                __builder.AddAttribute(336, "TextStyle", Radzen.Blazor.TextStyle.Overline);
                __builder.AddAttribute(337, "class", "rz-color-on-primary-black rz-display-flex rz-mt-4 rz-mb-0");
                __builder.AddAttribute(338, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddContent(339, "Predio Municipio");
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(340, "\r\n                                                                ");
                // Same one-way checkbox as Exento, driven by comp_obj.municipio.
                __builder.AddMarkupContent(341, "<dt><input type=\"checkbox\" class=\"ms-0\" name=\"check\"" + (comp_obj.municipio ? " checked" : "") + "></dt>");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(342, "\r\n                                                        ");
                __builder.OpenElement(343, "div");
                __builder.AddAttribute(344, "class", "row p-0 mt-0 ");
                __builder.OpenElement(345, "div");
                __builder.AddAttribute(346, "class", "col mt-0 ");
                __builder.OpenElement(347, "div");
                __builder.AddAttribute(348, "class", "border-radius-2");
                __builder.OpenComponent<Radzen.Blazor.RadzenText>(349);
                __builder.AddAttribute(350, "TextStyle", Radzen.Blazor.TextStyle.Overline);
                __builder.AddAttribute(351, "class", "rz-color-on-primary-black rz-display-flex rz-ms-3 rz-mb-0");
                __builder.AddAttribute(352, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddContent(353, "Direccion");
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(354, "\r\n                                                                    ");
                __builder.OpenElement(355, "span");
                __builder.AddAttribute(356, "class", "text-black font-weight-bold rz-ms-3");
                __builder.AddAttribute(357, "style", "font-size:12px;");
                __builder.AddContent(358, comp_obj.dir);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(359, "\r\n                                        ");
                __builder.OpenElement(360, "div");
                __builder.AddAttribute(361, "class", "card-footer");
                __builder.OpenElement(362, "div");
                __builder.AddAttribute(363, "class", "row");
                __builder.OpenElement(364, "div");
                __builder.AddAttribute(365, "class", "col-6");
                __builder.OpenComponent<Radzen.Blazor.RadzenButton>(366);
                // Opens the upload modal through MostrarModal, which takes the property code at
                // the moment of the click.
                __builder.AddAttribute(367, "Click", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, args => { MostrarModal(); }));
                // Disabled while existe is true, so the modal can open only after a successful
                // search.
                __builder.AddAttribute(368, "Disabled", existe);
                __builder.AddAttribute(369, "Text", "Cargar Pdf");
                __builder.AddAttribute(370, "Icon", "picture_as_pdf");
                __builder.AddAttribute(371, "Size", Radzen.ButtonSize.Small);
                __builder.AddAttribute(372, "ButtonStyle", Radzen.ButtonStyle.Primary);
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            if (tab2)
            {
                __builder.OpenElement(373, "section");
                __builder.AddAttribute(374, "class", "content-header");
                __builder.OpenElement(375, "section");
                __builder.AddAttribute(376, "class", "content");
                __builder.OpenElement(377, "div");
                __builder.AddAttribute(378, "class", "container-fluid");
                __builder.OpenElement(379, "div");
                __builder.AddAttribute(380, "class", "row");
                __builder.OpenElement(381, "div");
                __builder.AddAttribute(382, "class", "col-12");
                __builder.OpenElement(383, "div");
                __builder.AddAttribute(384, "class", "card");
                __builder.AddMarkupContent(385, "<form asp-action=\"Index\" method=\"get\"><div class=\"card-header\" style=\"background-color:#112366; height: 31px;\"><h2 class=\"card-title\"></h2></div></form>\r\n                                                        ");
                __builder.OpenElement(386, "div");
                __builder.AddAttribute(387, "class", "card-body  mt-1");
                // Processes grid: eight rows per page over procesoslist, with sorting and column
                // resizing allowed.
                __builder.OpenComponent<Radzen.Blazor.RadzenDataGrid<Procesos>>(388);
                __builder.AddAttribute(389, "AllowFiltering", true);
                __builder.AddAttribute(390, "AllowColumnResize", true);
                __builder.AddAttribute(391, "AllowAlternatingRows", false);
                __builder.AddAttribute(392, "FilterMode", Radzen.FilterMode.SimpleWithMenu);
                __builder.AddAttribute(393, "AllowGrouping", false);
                __builder.AddAttribute(394, "AllowSorting", true);
                __builder.AddAttribute(395, "PageSize", 8);
                __builder.AddAttribute(396, "AllowPaging", true);
                __builder.AddAttribute(397, "PagerHorizontalAlign", Radzen.HorizontalAlign.Left);
                __builder.AddAttribute(398, "Data", procesoslist);
                __builder.AddAttribute(399, "ColumnWidth", "350px");
                __builder.AddAttribute(400, "LogicalFilterOperator", Radzen.LogicalFilterOperator.Or);
                __builder.AddAttribute(401, "ShowPagingSummary", true);
                __builder.AddAttribute(402, "IsLoading", isLoading);
                __builder.AddAttribute(403, "Columns", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Procesos>>(404);
                    __builder2.AddAttribute(405, "Property", "id");
                    __builder2.AddAttribute(406, "Title", "Expediente");
                    __builder2.AddAttribute(407, "Frozen", true);
                    __builder2.AddAttribute(408, "Width", "160px");
                    __builder2.AddAttribute(409, "Filterable", false);
                    __builder2.AddAttribute(410, "HeaderCssClass", "rz-background-color-primary-lighter");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(411, "\r\n                                                                    ");
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Procesos>>(412);
                    __builder2.AddAttribute(413, "Property", "resolucion");
                    __builder2.AddAttribute(414, "Title", "Resolución");
                    __builder2.AddAttribute(415, "Width", "160px");
                    __builder2.AddAttribute(416, "Filterable", false);
                    __builder2.AddAttribute(417, "HeaderCssClass", "rz-background-color-primary-lighter");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(418, "\r\n                                                                    ");
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Procesos>>(419);
                    __builder2.AddAttribute(420, "Property", "fecha_mdto");
                    __builder2.AddAttribute(421, "Title", "Fecha Mandamiento");
                    __builder2.AddAttribute(422, "Width", "200px");
                    __builder2.AddAttribute(423, "Filterable", false);
                    __builder2.AddAttribute(424, "HeaderCssClass", "rz-background-color-primary-lighter");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(425, "\r\n                                                                    ");
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Procesos>>(426);
                    __builder2.AddAttribute(427, "Property", "nestado");
                    __builder2.AddAttribute(428, "Title", "Estado");
                    __builder2.AddAttribute(429, "Width", "120px");
                    __builder2.AddAttribute(430, "Filterable", false);
                    __builder2.AddAttribute(431, "HeaderCssClass", "rz-background-color-primary-lighter");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(432, "\r\n                                                                    ");
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Procesos>>(433);
                    __builder2.AddAttribute(434, "Property", "fecha_proc");
                    __builder2.AddAttribute(435, "Title", "Fecha Proceso");
                    __builder2.AddAttribute(436, "Width", "160px");
                    __builder2.AddAttribute(437, "Filterable", false);
                    __builder2.AddAttribute(438, "HeaderCssClass", "rz-background-color-primry-lighter");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(439, "\r\n                                                                    ");
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Procesos>>(440);
                    __builder2.AddAttribute(441, "Width", "80px");
                    __builder2.AddAttribute(442, "FilterValue", false);
                    __builder2.AddAttribute(443, "HeaderCssClass", "rz-background-color-primary-lighter");
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            if (tab3)
            {
                __builder.OpenElement(444, "section");
                __builder.AddAttribute(445, "class", "content-header");
                __builder.OpenElement(446, "section");
                __builder.AddAttribute(447, "class", "content");
                __builder.OpenElement(448, "div");
                __builder.AddAttribute(449, "class", "container-fluid");
                __builder.OpenElement(450, "div");
                __builder.AddAttribute(451, "class", "row");
                __builder.OpenElement(452, "div");
                __builder.AddAttribute(453, "class", "col-12");
                // Owners grid: six rows per page over propietlist, showing identification type,
                // document number and name.
                __builder.OpenComponent<Radzen.Blazor.RadzenDataGrid<Propietarios>>(454);
                __builder.AddAttribute(455, "AllowFiltering", true);
                __builder.AddAttribute(456, "AllowColumnResize", true);
                __builder.AddAttribute(457, "AllowAlternatingRows", false);
                __builder.AddAttribute(458, "FilterMode", Radzen.FilterMode.SimpleWithMenu);
                __builder.AddAttribute(459, "AllowGrouping", false);
                __builder.AddAttribute(460, "AllowSorting", true);
                __builder.AddAttribute(461, "PageSize", 6);
                __builder.AddAttribute(462, "AllowPaging", true);
                __builder.AddAttribute(463, "PagerHorizontalAlign", Radzen.HorizontalAlign.Left);
                __builder.AddAttribute(464, "Data", propietlist);
                __builder.AddAttribute(465, "ColumnWidth", "350px");
                __builder.AddAttribute(466, "LogicalFilterOperator", Radzen.LogicalFilterOperator.Or);
                __builder.AddAttribute(467, "ShowPagingSummary", true);
                __builder.AddAttribute(468, "IsLoading", isLoading);
                __builder.AddAttribute(469, "Columns", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Propietarios>>(470);
                    __builder2.AddAttribute(471, "Property", "ntipo");
                    __builder2.AddAttribute(472, "Title", "Tipo Identificación");
                    __builder2.AddAttribute(473, "Frozen", true);
                    __builder2.AddAttribute(474, "Width", "160px");
                    __builder2.AddAttribute(475, "Filterable", false);
                    __builder2.AddAttribute(476, "HeaderCssClass", "rz-background-color-primary-lighter");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(477, "\r\n                                                            ");
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Propietarios>>(478);
                    __builder2.AddAttribute(479, "Property", "documento");
                    __builder2.AddAttribute(480, "Title", "No Documento");
                    __builder2.AddAttribute(481, "Frozen", true);
                    __builder2.AddAttribute(482, "Width", "160px");
                    __builder2.AddAttribute(483, "Filterable", false);
                    __builder2.AddAttribute(484, "HeaderCssClass", "rz-background-color-primary-lighter");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(485, "\r\n                                                            ");
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Propietarios>>(486);
                    __builder2.AddAttribute(487, "Property", "nombre");
                    __builder2.AddAttribute(488, "Title", "Nombre Propietario");
                    __builder2.AddAttribute(489, "Width", "160px");
                    __builder2.AddAttribute(490, "Filterable", false);
                    __builder2.AddAttribute(491, "HeaderCssClass", "rz-background-color-primary-lighter");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(492, "\r\n                                                            ");
                    __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<Procesos>>(493);
                    __builder2.AddAttribute(494, "Width", "80px");
                    __builder2.AddAttribute(495, "FilterValue", false);
                    __builder2.AddAttribute(496, "HeaderCssClass", "rz-background-color-primary-lighter");
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(497, "\r\n\r\n\r\n    ");
            __builder.OpenElement(498, "div");
            __builder.AddAttribute(499, "class", "modal rz-secondary-lightlight");
            __builder.AddAttribute(500, "id", "detalleModal");
            __builder.AddAttribute(501, "tabindex", "-1");
            // The modal is shown or hidden only through this inline style, so MostrarModal and
            // CerrarModal never add or remove it from the page.
            __builder.AddAttribute(502, "style", "display: " + (mostrarModal ? "block" : "none") + ";");
            __builder.OpenElement(503, "div");
            __builder.AddAttribute(504, "class", "modal-dialog modal-lg");
            __builder.AddAttribute(505, "style", "border-radius: 30px; box-shadow: 0px 8px 16px rgba(12, 12, 12, 0.8);");
            __builder.OpenElement(506, "div");
            __builder.AddAttribute(507, "class", "modal-content");
            __builder.AddAttribute(508, "style", "border-radius:30px;");
            __builder.OpenElement(509, "div");
            __builder.AddAttribute(510, "class", "modal-header text-white ");
            __builder.AddAttribute(511, "style", "background-color: #3679D3; border-radius: 30px 30px 0 0; overflow: hidden; height:40px;");
            __builder.AddMarkupContent(512, "<h5 class=\"modal-title\">Cargar Documentos Anexos</h5>\r\n                    ");
            __builder.OpenComponent<Radzen.Blazor.RadzenButton>(513);
            __builder.AddAttribute(514, "type", "button");
            __builder.AddAttribute(515, "Size", Radzen.ButtonSize.Small);
            __builder.AddAttribute(516, "ButtonStyle", Radzen.ButtonStyle.Primary);
            __builder.AddAttribute(517, "class", "rz-border-radius-1");
            __builder.AddAttribute(518, "Style", "margin-top: 1%;");
            // The × button in the header hides the modal the same way as the Cerrar button in the
            // footer; neither discards Docsobj or the loaded file.
            __builder.AddAttribute(602, "Click", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, args => { CerrarModal(); }));
            __builder.AddAttribute(519, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(520, "<span>&times;</span>");
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(521, "\r\n                ");
            __builder.OpenElement(522, "div");
            __builder.AddAttribute(523, "class", "modal-body bg-light bg-gradient");
            __builder.OpenElement(524, "div");
            __builder.AddAttribute(525, "class", "row");
            __builder.OpenElement(526, "div");
            __builder.AddAttribute(527, "class", "col");
            __builder.OpenElement(528, "div");
            __builder.AddAttribute(529, "class", "form-group");
            __builder.AddMarkupContent(530, "<label>Detalle Documento</label>\r\n                                ");
            __builder.OpenElement(531, "input");
            __builder.AddAttribute(532, "type", "text");
            __builder.AddAttribute(533, "maxlength", "40");
            __builder.AddAttribute(534, "class", "form-control");
            // Binds the document description to Docsobj.nombre, capped at 40 characters by
            // maxlength; Agregar_Pdf refuses to save while it is empty.
            __builder.AddAttribute(535, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(Docsobj.nombre));
            __builder.AddAttribute(536, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => Docsobj.nombre = __value, Docsobj.nombre));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(537, "\r\n                        ");
            __builder.OpenElement(538, "div");
            __builder.AddAttribute(539, "class", "col-sm-4");
            __builder.OpenElement(540, "div");
            __builder.AddAttribute(541, "class", "form-group");
            __builder.AddMarkupContent(542, "<label>Fecha</label>\r\n                                ");
            __builder.OpenElement(543, "input");
            __builder.AddAttribute(544, "type", "date");
            __builder.AddAttribute(545, "class", "form-control");
            // HTML date inputs exchange values as yyyy-MM-dd, and using the invariant culture both
            // ways keeps parsing of the chosen date independent of the server's culture.
            __builder.AddAttribute(546, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(Docsobj.fecha, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            __builder.AddAttribute(547, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => Docsobj.fecha = __value, Docsobj.fecha, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(548, "\r\n                    ");
            __builder.OpenElement(549, "div");
            __builder.AddAttribute(550, "class", "row mt-2");
            __builder.OpenElement(551, "div");
            __builder.AddAttribute(552, "class", "col-4");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputFile>(553);
            __builder.AddAttribute(554, "Style", "Font-size:12px; border-radius:15px; height:35px;");
            __builder.AddAttribute(555, "class", "btn btn-primary pull-right");
            // Choosing a file only runs LoadFiles, which names the file and queues it; nothing is
            // written until Agregar_Pdf runs.
            __builder.AddAttribute(556, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.InputFileChangeEventArgs>(this, LoadFiles));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(557, "\r\n                        ");
            __builder.OpenElement(558, "div");
            __builder.AddAttribute(559, "class", "col ms-5");
            __builder.OpenElement(560, "button");
            __builder.AddAttribute(561, "type", "button");
            __builder.AddAttribute(562, "Style", "font-size:12px; height:35px; border-radius:15px;");
            __builder.AddAttribute(563, "class", "btn btn-primary text-white");
            // "Escanear Pdf" calls the same Agregar_Pdf as the Grabar button, so it saves with the
            // same checks.
            __builder.AddAttribute(564, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Agregar_Pdf));
            __builder.AddMarkupContent(565, "\r\n                                Escanear Pdf\r\n                            ");
            __builder.CloseElement();
            __builder.CloseElement();
            // The error list appears only when LoadFiles recorded something, and it is emptied on
            // the next selection.
            if (errors.Count > 0)
            {
                __builder.AddMarkupContent(566, "<h2>Errores</h2>\r\n                            ");
                __builder.OpenElement(567, "ul");
                foreach (var error in errors)
                {
                    __builder.OpenElement(568, "li");
                    __builder.AddContent(569, error);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(570, "\r\n                    <hr>");
            __builder.CloseElement();
            __builder.AddMarkupContent(571, "\r\n                ");
            __builder.OpenElement(572, "div");
            __builder.AddAttribute(573, "class", "modal-footer");
            __builder.OpenElement(574, "div");
            __builder.AddAttribute(575, "class", "row");
            __builder.OpenElement(576, "div");
            __builder.AddAttribute(577, "class", "col-6");
            __builder.OpenComponent<Radzen.Blazor.RadzenButton>(578);
            __builder.AddAttribute(579, "type", "button");
            __builder.AddAttribute(580, "Text", "Cerrar");
            __builder.AddAttribute(581, "Icon", "highlight_off");
            __builder.AddAttribute(582, "Size", Radzen.ButtonSize.Small);
            __builder.AddAttribute(583, "ButtonStyle", Radzen.ButtonStyle.Primary);
            __builder.AddAttribute(584, "class", "rz-border-radius-1");
            __builder.AddAttribute(585, "Click", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, args => { CerrarModal(); }));
            __builder.AddAttribute(586, "Style", "margin-top: -2%;");
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(587, "\r\n                        ");
            __builder.OpenElement(588, "div");
            __builder.AddAttribute(589, "class", "col-6");
            __builder.OpenComponent<Radzen.Blazor.RadzenButton>(590);
            __builder.AddAttribute(591, "type", "button");
            __builder.AddAttribute(592, "Text", "Grabar");
            __builder.AddAttribute(593, "Icon", "done_all");
            __builder.AddAttribute(594, "Size", Radzen.ButtonSize.Small);
            __builder.AddAttribute(595, "ButtonStyle", Radzen.ButtonStyle.Primary);
            __builder.AddAttribute(596, "class", "rz-border-radius-1");
            // Grabar returns Agregar_Pdf's task to the event callback, so the page re-renders once
            // the save, the modal close and the list reload have finished.
            __builder.AddAttribute(597, "Click", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, args => { return Agregar_Pdf(); }));
            __builder.AddAttribute(598, "Style", "margin-top: -2%;");
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(599, "\r\n");
            __builder.OpenElement(600, "script");
            // downloadFileFromStream reads the .NET stream into an ArrayBuffer, wraps it in a
            // Blob, and clicks a temporary anchor with a download attribute so the browser saves
            // it under fileName. It then frees the object URL. DescargarYAbrirArchivo calls it by
            // this exact name.
            __builder.AddMarkupContent(601, "\r\n    function downloadFileFromStream(fileName, contentStreamReference) {\r\n        contentStreamReference.arrayBuffer().then(arrayBuffer => {\r\n            const blob = new Blob([arrayBuffer]);\r\n            const url = URL.createObjectURL(blob);\r\n            const anchorElement = document.createElement('a');\r\n            anchorElement.href = url;\r\n            anchorElement.download = fileName ?? '';\r\n            anchorElement.click();\r\n            anchorElement.remove();\r\n            URL.revokeObjectURL(url);\r\n        });\r\n    }\r\n\r\n    window.downloadFileFromStream = downloadFileFromStream;\r\n");
            __builder.CloseElement();
            __builder.CloseElement();
        }

        /// <summary>
        /// Reloads the document grid for the code in comp_obj. On an exception it only logs, so
        /// listDocs keeps its previous rows.
        /// </summary>
        private async Task GetPdfs()
        {
            try
            {
                listDocs = await comparendoService.GetPdfsByComp(comp_obj.codigo);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error al obtener Conceptos:{ex}");
            }
        }

        private async Task GetRuta_Pdf(InputFileChangeEventArgs e)
        {
            if (e != null && e.File != null)
            {
                var file = e.File;
                Console.WriteLine("Error in obtenerLiquidacion: " + file.Name);
            }
        }

        /// <summary>
        /// Allows the delete only for an authenticated user holding a Role claim equal to
        /// requiredRole. A user with several roles passes if any one matches; others get an alert.
        /// An unauthenticated user gets neither the delete nor a message.
        /// </summary>
        private async Task PermisoEliminar(Documentos docs)
        {
            var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
            var user = authState.User;

            if (user.Identity?.IsAuthenticated == true)
            {
                userHasAccess = user.Claims.Any(c =>
                    c.Type == ClaimTypes.Role && c.Value == requiredRole);

                if (userHasAccess)
                {
                    await Elimina_Pdf(docs);
                }
                else
                {
                    await dialogService.Alert(
                        "No tienes permisos para eliminar documentos",
                        "Permisos Insuficientes");
                }
            }
        }

        /// <summary>
        /// ELIMINA BASE DE
        /// </summary>
        private async Task Elimina_Pdf(Documentos docs)
        {
            // A Radzen confirm yields a nullable bool; GetValueOrDefault treats a dismissed dialog
            // (null) the same as "No", so only an explicit "Sí" deletes.
            var confirm = await dialogService.Confirm("¿Está seguro de eliminar el documento?",
                "Eliminar Documento", new ConfirmOptions() { OkButtonText = "Sí", CancelButtonText = "No" });

            if (confirm.GetValueOrDefault())
            {
                var Eliminar = comparendoService.DeleteDocs(docs.id);

                // Intenta eliminar el archivo
                try
                {
                    // The file lies in the storage folder, where GuardarArchivoEnSegundoPlano
                    // wrote it.
                    string rutaArchivo = Path.Combine(_connectionService.GetStorageString("FileStorageTemplate"), docs.archivo);
                    // A missing file is only logged, so the record's removal goes ahead even when
                    // the file is already gone from disk.
                    if (File.Exists(rutaArchivo))
                    {
                        File.Delete(rutaArchivo);
                        Console.WriteLine($"Archivo {docs.archivo} eliminado correctamente.");
                    }
                    else
                    {
                        Console.WriteLine($"El archivo {docs.archivo} no existe.");
                    }
                }
                catch (Exception ex)
                {
                    // Failures while removing the file are caught here, so the list reload below
                    // still runs.
                    Console.WriteLine($"Error al eliminar el archivo {docs.archivo}: {ex.Message}");
                }

                // Reloading from the service, rather than dropping the row locally, keeps the grid
                // in line with what the service now holds.
                await GetPdfs();
                StateHasChanged();
            }
        }

        /// <summary>
        /// CARGAR PDF
        /// </summary>
        private async Task Agregar_Pdf()
        {
            // Checks run in a fixed order: description first, then a chosen file. Docsobj.archivo
            // is set only by LoadFiles, and MostrarModal starts each record without it, so this
            // second check stops a save when no file was picked since the modal opened.
            if (string.IsNullOrEmpty(Docsobj.nombre))
            {
                await dialogService.Alert("Por favor, ingresa el detalle del documento.", "Alerta", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
                return;
            }
            if (string.IsNullOrEmpty(Docsobj.archivo))
            {
                await dialogService.Alert("Por favor, escoja un documento a cargar.", "Alerta", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
                return;
            }

            try
            {
                // The file is written first. The document record is stored only once the file is
                // in the storage folder, so a refused or failed write leaves no record behind and
                // the modal stays open.
                if (!await GuardarArchivoEnSegundoPlano())
                {
                    return;
                }
                // The record is stored with the same archivo name the file was just written under,
                // which is what Muestra_Pdf and Elimina_Pdf later rely on.
                int saved = await comparendoService.Add_Docs(Docsobj);
                // The modal closes only after both the write and the record save succeeded; on any
                // failure it stays open with its inputs intact.
                mostrarModal = false;
                await GetPdfs(); // Recarga los datos después de guardar
                StateHasChanged();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error en agregar el pdf:{ex}");
                // Any exception from the write or the record save lands here, so the user sees the
                // message and the modal stays open.
                await dialogService.Alert($"Error al guardar el documento: {ex.Message}", "Error", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
            }
        }

        /// <summary>
        /// Writes the loaded file into the storage folder. True only when every loaded file was
        /// written; on false the user has already been told why.
        /// </summary>
        private async Task<bool> GuardarArchivoEnSegundoPlano()
        {
            // The outer try turns any failure (folder creation, an oversized file, a disk error)
            // into an alert and a false result. Agregar_Pdf then never reaches its record save.
            try
            {
                // This check covers the case where no file was ever selected. With nothing
                // loaded, the user gets an alert and nothing is written.
                if (loadedFiles == null || !loadedFiles.Any())
                {
                    await dialogService.Alert("No hay archivos cargados.", "Alerta", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
                    return false;
                }

                // Obtener la ruta de almacenamiento de bases de datos
                string directoryPath = _connectionService.GetStorageString("FileStorageTemplate");

                // The storage folder is read once before the loop, so all files of one save go to
                // the same folder.
                Console.WriteLine($"Ruta para guardar desde la consulta: {directoryPath}");

                foreach (var file in loadedFiles)
                {
                    Console.WriteLine($"directoryPath en guardar en segundo plano: {directoryPath}");

                    // Crear la estructura de directorios si no existe
                    if (!Directory.Exists(directoryPath))
                    {
                        // Directory.CreateDirectory also creates any missing parent folders, so a
                        // fresh storage path works on first use.
                        Directory.CreateDirectory(directoryPath);
                        Console.WriteLine($"Directorio creado: {directoryPath}");
                    }

                    // GetFullPath resolves "." and ".." segments before the comparison. With base
                    // /data/docs and archivo "../x.pdf" the full path becomes /data/x.pdf and is
                    // refused. Adding the separator keeps /data/docs2/x.pdf from passing as inside
                    // /data/docs. The ordinal comparison is case-sensitive.
                    string basePath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(directoryPath));
                    string fullFilePath = Path.GetFullPath(Path.Combine(basePath, Docsobj.archivo));
                    if (!fullFilePath.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                    {
                        await dialogService.Alert("Nombre de archivo no válido.", "Error", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
                        // This return leaves the whole method, not just this file, and
                        // Agregar_Pdf then stores no record.
                        return false;
                    }

                    // The browser stream is opened first: a file over maxFileSize is refused here,
                    // before anything is created on disk.
                    await using Stream lectura = file.OpenReadStream(maxFileSize);
                    // FileMode.Create replaces an existing file of the same name. Choosing the
                    // same original file name again for the same property overwrites the earlier
                    // file on disk.
                    await using FileStream fs = new(fullFilePath, FileMode.Create);
                    // Abre el archivo en modo de escritura y copia su contenido
                    await lectura.CopyToAsync(fs);


                    Console.WriteLine($"Archivo guardado: {fullFilePath}");
                }
                // Reached only after every loaded file was copied; an empty list never gets here
                // because of the earlier check.
                return true;
            }
            catch (Exception ex)
            {
                await dialogService.Alert($"Error al guardar el archivo en segundo plano: {ex.Message}", "Error", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
                return false;
            }
        }

        /// <summary>
        /// Copies the code picked in the search dialog into the search box. It does not search, so
        /// the user still presses the magnifier button to load the property.
        /// </summary>
        private async Task obtenercompare()
        {
            try
            {
                comp_obj.codigo = busquedaService.ObtenerUltimoComparendoCapturado();

            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error al asignar comparendo: {ex.Message}");
            }
        }

        private async Task LoadFiles(InputFileChangeEventArgs e)
        {
            // Errors are cleared first, so the list in the modal always reflects only the latest
            // selection.
            errors.Clear();

            try
            {
                // A selection over the limit returns before loadedFiles is cleared, so the
                // previously accepted file and Docsobj.archivo stay as they were.
                if (e.FileCount > MaxAllowedFiles)
                {
                    errors.Add($"Supera la cantidad permitida: {MaxAllowedFiles}");
                    return;
                }
                
                // Clearing here makes a new selection replace, not add to, the file waiting to be
                // saved.
                loadedFiles.Clear();

                // Iterar sobre los archivos cargados
                var files = e.GetMultipleFiles(MaxAllowedFiles);
                foreach (var file in files)
                {
                    try
                    {
                        // Only the base name and the extension of the browser file are kept; the
                        // stored name is rebuilt from them with the nombreArchivo prefix.
                        string? nameArchivo = Path.GetFileNameWithoutExtension(file.Name);
                        Console.WriteLine("Original File Name: " + nameArchivo);

                        string extension = Path.GetExtension(file.Name);
                        Console.WriteLine("Extension: " + extension);

                        // With nombreArchivo "0102" and a chosen "acta final.pdf" this gives
                        // "0102_acta final.pdf"; spaces stay, which is why the download URL
                        // escapes the name.
                        string newFileName = @$"{nombreArchivo}_{nameArchivo}{extension}";
                        Console.WriteLine("New File Name: " + newFileName);
                        // Path.GetFileName differs from the whole string only when the name holds
                        // a directory separator, for example a prefix "a/b" giving "a/b_x.pdf".
                        // Such a file is skipped and loadedFiles stays empty, so a later save
                        // stops at the "No hay archivos cargados" alert.
                        if (Path.GetFileName(newFileName) != newFileName)
                        {
                            errors.Add($"{file.Name} error: nombre de archivo no válido");
                            continue;
                        }
                        // The stored name is set only for an accepted file. With one file allowed,
                        // it always names the file queued in loadedFiles.
                        Docsobj.archivo = newFileName;

                        loadedFiles.Add(file);
                        Console.WriteLine($"File {file.Name} added to loadedFiles.");
                       
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is recorded for display and the loop moves on;
                        // only the outer catch rethrows.
                        errors.Add($"{file.Name} error: {ex.Message}");
                        Console.WriteLine($"Error processing file {file.Name}: {ex.Message}");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Unexpected error in LoadFiles: {ex.Message}");
                // Errors outside the per-file handling are logged and then passed on to the event
                // callback rather than swallowed.
                throw;
            }
        }

        /// <summary>
        /// Looks up the file entries for the current nombreArchivo prefix and keeps them in the
        /// archivo field; a null result or an exception leaves the field unchanged.
        /// </summary>
        public async Task GetArchivos()
        {
            try
            {
                Console.WriteLine("el nombre del archivo" + nombreArchivo);
                var archivo = await _archivoService.GetFiles(nombreArchivo);

                if (archivo == null)
                {
                    Console.WriteLine("No encontrado");
                    return;
                }
                else
                {
                    this.archivo = archivo;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }

        }

        /// <summary>
        /// OpenAsync completes when the search dialog closes, so the captured code is read only
        /// after the user has made a choice in it.
        /// </summary>
        private async Task ShowBusqueda()
        {
            await dialogService.OpenAsync<Shared.Components.Busqueda>("Busqueda Comparendos Por Cédula", new Dictionary<string, object>() { }, new DialogOptions()
            {
                Width = "770px",
                Height = "500px",
                Style = "border-radius:30px;",
                Draggable = true,
                CssClass = "rz-secondary-lighter"
            });
            obtenercompare();
        }
        /// <summary>
        /// Closes the topmost Radzen dialog; it does not touch the upload modal, which CerrarModal
        /// hides through mostrarModal.
        /// </summary>
        private async Task CerrarModalb()
        {
            dialogService.Close();

        }
        /// <summary>
        /// No data is loaded on start; everything waits for the first search.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Inicializa el componente
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Sets exactly one of the three tab flags; any number other than 1, 2 or 3 leaves all
        /// three unchanged.
        /// </summary>
        public void displayTabs(int TabNumber)
        {
            switch (TabNumber)
            {
                case 1:
                    tab1 = true;
                    tab2 = false;
                    tab3 = false;
                    break;
                case 2:
                    tab1 = false;
                    tab2 = true;
                    tab3 = false;
                    break;
                case 3:
                    tab1 = false;
                    tab3 = true;
                    tab2 = false;
                    break;
            }
        }

        /// <summary>
        /// Looks up the property by its trimmed code. On success it replaces comp_obj, derives the
        /// status texts, then loads owners, processes and documents in that order. All three read
        /// comp_obj.codigo, so they must run after the replacement and use the code the service
        /// returned.
        /// </summary>
        private async Task obtenerLiquidacion()
        {
            try
            {
                if (string.IsNullOrEmpty(comp_obj.codigo))
                {
                    await dialogService.Alert("Por favor, ingresa un valor en el campo comparendo.", "Alerta", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
                    return;
                }
                // Trim removes spaces typed around the code for the query only; on success the box
                // then shows the returned object's codigo.
                var comparend = await comparendoService.GetMultasByComp(comp_obj.codigo.Trim());
                if (comparend != null)
                {
                    comp_obj = comparend;
                    // nentidad mirrors exento as "Exento" or "Normal"; the page itself shows the
                    // raw flag as a checkbox.
                    if (comp_obj.exento == true)
                    {
                        nentidad = "Exento";
                    }
                    else
                    {
                        nentidad = "Normal";
                    }
                    // Only an estado of exactly 1 reads as "Pendiente Pago"; every other value,
                    // including 0, reads as "Cancelado".
                    if (comp_obj.estado == 1)
                    {
                        nestado = "Pendiente Pago";
                    }
                    else
                    {
                        nestado = "Cancelado";
                    }

                    await getprop();
                    await getprocesos();
                    // existe is cleared before the document list loads, so the upload button is
                    // enabled even if GetPdfs fails and only logs.
                    existe = false;
                    await GetPdfs();
                    ptotalconrecFormated = comp_obj.avaluo.ToString("C");
                    // Every successful search brings the user back to the documents tab, whichever
                    // tab was open.
                    displayTabs(1);
                }
                else
                {
                    // On a miss the document list is still reloaded for the typed code, so rows
                    // from the previously shown property do not stay in the grid.
                    await GetPdfs();
                    await dialogService.Alert("Predio No Encontrado, Por Favor Verifique.", "Alerta", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
                    existe = true;
                    // The fields are blanked one by one on the existing object rather than by
                    // creating a new one, so the typed code stays in the search box. Nothing of
                    // the last property found stays on screen: its owners and processes go too.
                    comp_obj.ntipo = "";
                    // The two flags are reset as well as the text fields, so the checkboxes on the
                    // first tab clear along with the rest.
                    comp_obj.exento = false;
                    comp_obj.municipio = false;
                    propietlist = new List<Propietarios>();
                    dataprop = propietlist.AsQueryable();
                    procesoslist = new List<Procesos>();
                    datap = procesoslist.AsQueryable();
                    nestado_proc = "";
                    comp_obj.nombre = "";
                    comp_obj.cedula = "";
                    comp_obj.area_tet = 0;
                    comp_obj.area_con = 0;
                    comp_obj.dir = "";
                    comp_obj.matricula = "";
                    comp_obj.zona = "";
                    comp_obj.estrato = "";
                    comp_obj.avaluo = 0;

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in obtenerLiquidacion: " + ex.Message);
                // Any exception during the search disables the upload button, so no file can be
                // attached to a property that failed to load.
                existe = true;
            }
        }

        /// <summary>
        /// Loads the processes for the current code and builds the status summary. The loop
        /// overwrites nestado_proc each time, so it ends up describing the last process in the
        /// order the service returned them. With no processes it keeps "Estado : Sin Proceso".
        /// </summary>
        private async Task getprocesos()
        {
            try
            {
                await ShowLoading();
                procesoslist = await comparendoService.GetCoactivo(comp_obj.codigo);
                datap = procesoslist.AsQueryable();
                nestado_proc = "Estado : Sin Proceso";
                foreach (Procesos procesos in procesoslist)
                {
                    // The text reads "<estado> Resol: <resolucion> Del : dd/MM/yyyy". A null
                    // estado or resolucion makes Trim throw, which the catch below logs, leaving
                    // nestado_proc at the value it last received.
                    nestado_proc = (procesos.nestado.Trim()) + " Resol: " + (procesos.resolucion.Trim()) + " Del : " + procesos.fecha_mdto.ToString("dd/MM/yyyy");

                }
                // Forces a re-render so the new processes and summary appear before the caller's
                // next awaited step.
                StateHasChanged();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error en getresoluciones: " + ex.Message);
            }
        }

        /// <summary>
        /// Loads the owners of the current code into propietlist; on failure the previous list
        /// stays and the error is only logged.
        /// </summary>
        private async Task getprop()
        {
            try
            {
                await ShowLoading();
                propietlist = await propietariosService.PropietariosBypredial(comp_obj.codigo);
                dataprop = propietlist.AsQueryable();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error en getprop: " + ex.Message);
            }
        }

        /// <summary>
        /// Raises isLoading, gives up the current thread once with Task.Yield, and lowers the flag
        /// again before returning.
        /// </summary>
        private async Task ShowLoading()
        {
            isLoading = true;
            await Task.Yield(); // Dar tiempo a la interfaz de actualizar
            isLoading = false;
        }

        private void MostrarModal()
        {
            // A new record each time keeps the description, file name and id of an earlier upload
            // from leaking into this one.
            Docsobj = new Documentos();
            // The date input shows today by default; the user may change it before saving.
            Docsobj.fecha = DateTime.Now;
            // Links the document record to the property by its code.
            Docsobj.codigo_predial = comp_obj.codigo;
            // Sets the file-name prefix before any file can be chosen, so every stored file for
            // this property starts with its code.
            nombreArchivo = comp_obj.codigo;
            mostrarModal = true;
            StateHasChanged();
        }

        /// <summary>
        /// Only hides the modal; Docsobj and loadedFiles keep their contents until the next
        /// MostrarModal or LoadFiles.
        /// </summary>
        private void CerrarModal()
        {
            mostrarModal = false;
        }


        #region Visualizar archivos

        /// <summary>
        /// Resolves a stored file name to its file entries and opens each one in turn. A null or
        /// empty result is only logged, so the user sees nothing happen.
        /// </summary>
        public async Task Muestra_Pdf(string xfile)
        {
            try
            {
                // Obtener los archivos asociados
                var archivos = await _archivoService.GetFiles(xfile);

                if (archivos == null || archivos.Count == 0)
                {
                    Console.WriteLine("No se encontraron archivos.");
                    return;
                }

                // Descargar y abrir cada archivo
                foreach (var archivo in archivos)
                {
                    // Files are handled one after another; each failure is caught inside
                    // DescargarYAbrirArchivo, so one bad file does not stop the rest.
                    await DescargarYAbrirArchivo(archivo.Name);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error: {ex.Message}");
            }
        }

        /// <summary>
        /// Builds the file's URL from the page's base URI plus "api/archivos/" and the escaped
        /// name, so "acta 1#.pdf" becomes "acta%201%23.pdf". It downloads the bytes and hands them
        /// to the browser script to save.
        /// </summary>
        private async Task DescargarYAbrirArchivo(string fileName)
        {
            try
            {
                // Construcción de la URL del archivo; the name is escaped, since a stored name
                // may hold a space, '#' or '?'.
                var fileUrl = $"{NavigationManager.BaseUri}api/archivos/{Uri.EscapeDataString(fileName)}";

                // Descargar el archivo utilizando HttpClient
                var fileData = await DescargarArchivo(fileUrl);

                if (fileData != null)
                {
                    // Crear un DotNetStreamReference para abrir el archivo en el navegador
                    var streamRef = new DotNetStreamReference(new MemoryStream(fileData));
                    // The whole file is already in memory here; the stream reference lets the
                    // script read it, and fileName becomes the name the browser saves it under.
                    await JSRuntime.InvokeVoidAsync("downloadFileFromStream", fileName, streamRef);
                    Console.WriteLine($"Archivo {fileName} descargado y abierto correctamente.");
                }
                else
                {
                    Console.WriteLine($"Error: No se pudo descargar el archivo {fileName}.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error al descargar y abrir el archivo: {ex.Message}");
            }
        }

        /// <summary>
        /// Fetches a URL into a byte array. A non-success status makes EnsureSuccessStatusCode
        /// throw, and that failure, like any network error, is logged and turned into null for the
        /// caller to report.
        /// </summary>
        private async Task<byte[]> DescargarArchivo(string fileUrl)
        {
            try
            {
                Console.WriteLine($"Intentando descargar desde {fileUrl}");
                var response = await _httpClient.GetAsync(fileUrl);
                response.EnsureSuccessStatusCode(); // Asegurarse de que la respuesta fue exitosa
                var data = await response.Content.ReadAsByteArrayAsync();
                Console.WriteLine($"Archivo descargado correctamente desde {fileUrl}");
                return data;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error al descargar el archivo: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Picks a MIME type from the extension, ignoring case: "SCAN.PDF" gives application/pdf,
        /// ".jpg" and ".jpeg" give image/jpeg, ".png" gives image/png.
        /// </summary>
        private string GetFileType(string fileName)
        {
            // Determinar el tipo MIME basado en la extensión del archivo
            if (fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                return "application/pdf";
            }
            else if (fileName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || fileName.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase))
            {
                return "image/jpeg";
            }
            else if (fileName.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
            {
                return "image/png";
            }
            // Any other extension, or a name with none, falls back to the generic binary type.
            return "application/octet-stream";
        }

        #endregion
    }
}
