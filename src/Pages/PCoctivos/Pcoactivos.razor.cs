/*
 * Renders, with a hand-built render tree, a page that selects records by one filter mode and
 * passes them to coactivo. A select picks the mode, and capturar turns that choice into
 * SelectedItem and four flags that enable one group of inputs. Consultar loads the matching rows
 * into a grid, and Pasar a Coactivo sends the same filter values to the service for processing.
 * The bound fields pcomp, desde, hasta, vig and tran hold the filter values, and all of them go
 * with every call whatever the mode. Two lookups fill inputs: a search dialog sets pcomp through
 * BusquedaService, and a modal grid of transactions sets tran. The flags isLoading, bot and
 * mostrarModal drive the loading states and the modal, and each change appears on the next render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Identity;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Dapper;
using Npgsql;
using Coactivos_Predial.Shared.Components.ComponentServices.BusquedaService;
using Coactivos_Predial.Shared.Models;
using System.Linq;
using Coactivos_Predial.Shared.Components;
using Coactivos_Predial.Shared.Services.SCoactivos;
using Microsoft.EntityFrameworkCore;

namespace Coactivos_Predial.Pages.PCoctivos
{
    /// <summary>
    /// Registers the component at this route, so navigating there builds the page from
    /// BuildRenderTree.
    /// </summary>
    [Route("/Coactivospage")]
    public class Pcoactivos : ComponentBase
    {

        /// <summary>
        /// Every data call on the page goes through this service: the filtered query, the
        /// transaction list and the processing step.
        /// </summary>
        [Inject]
        ICoactivosService CoactivoServices { get; set; }

        /// <summary>
        /// Holds the last value captured by the Busqueda dialog. It is read after that dialog
        /// closes to fill pcomp.
        /// </summary>
        [Inject]
        private BusquedaService busquedaService { get; set; }
        /// <summary>
        /// Each Is* flag feeds a disabled attribute, so true greys out its input group; Blazor
        /// leaves the attribute out when the bool is false. Isvig covers Vigencia, Iscomp the
        /// predial code input and its button, Isfec both date inputs, and Istran the transaction
        /// input and its button.
        /// </summary>
        protected bool Isvig { get; set; }
        protected bool Iscomp { get; set; }
        protected bool Isfec { get; set; }

        protected bool Istran { get; set; }

        /// <summary>
        /// Filter mode parsed from the select's option values, 0 to 4. It is passed to GetList and
        /// Procesa_Coactivo alongside all the filter values.
        /// </summary>
        protected int SelectedItem { get; set; }

        /// <summary>
        /// Filter values bound two-way to the inputs. A value keeps its last setting while its
        /// input is disabled and is still sent with every call.
        /// </summary>
        public DateTime desde;
        public DateTime hasta;
        public int vig;
        public int tran;

        /// <summary>
        /// Shows or hides the transactions modal through its inline display style. The modal itself
        /// stays in the render tree at all times.
        /// </summary>
        private bool mostrarModal = false;
        /// <summary>
        /// Rows of the main grid. The list is replaced whole on each query, not changed in place,
        /// so the grid receives a new Data reference on the next render.
        /// </summary>
        public List<Coactivos> Itemlist { get; set; } = new List<Coactivos>();
        /// <summary>
        /// Rows for the transactions modal. It starts as an empty list, so the modal's grid renders
        /// even before any lookup.
        /// </summary>
        public List<Transac_Report> Tranlist { get; set; } = new List<Transac_Report>();

        /// <summary>
        /// Selected rows of the transactions grid, kept current through ValueChanged. EnviarDatos
        /// reads its first entry.
        /// </summary>
        private IList<Transac_Report> selectedtran = new List<Transac_Report>();
        /// <summary>
        /// Predial code filter, filled by typing or by the Busqueda lookup. It starts empty.
        /// </summary>
        public string pcomp="";

        /// <summary>
        /// True while Procesa_Coactivo runs. It adds the indeterminate progress bar beside the
        /// buttons.
        /// </summary>
        public bool bot = false;

        [Inject]
        private DialogService DialogService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }
        /// <summary>
        /// Queryable view over Itemlist, rebuilt each time Itemlist is replaced.
        /// </summary>
        private IQueryable<Coactivos> data;

        /// <summary>
        /// Queryable view over Tranlist, rebuilt after each transaction lookup.
        /// </summary>
        private IQueryable<Transac_Report> datat;

        /// <summary>
        /// Passed as IsLoading to both grids. ShowLoading sets it, and it is cleared once the
        /// service has answered.
        /// </summary>
        bool isLoading = false;

        /// <summary>
        /// Icon markup inserted raw through AddMarkupContent into both lookup buttons.
        /// </summary>
        private const string PuntosSvg = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" fill=\"currentColor\" class=\"bi bi-three-dots\" viewBox=\"0 0 16 16\" style=\"margin-top:5px;\"><path d=\"M3 9.5a1.5 1.5 0 1 1 0-3 1.5 1.5 0 0 1 0 3m5 0a1.5 1.5 0 1 1 0-3 1.5 1.5 0 0 1 0 3m5 0a1.5 1.5 0 1 1 0-3 1.5 1.5 0 0 1 0 3\"></path></svg>";


        /// <summary>
        /// Builds the whole page by hand. Each sequence number is a literal tied to its place in
        /// the code, and Blazor's diff uses it to match frames between renders. The numbers must
        /// stay constant and in increasing order within each builder, which includes the
        /// conditional blocks for bot and Tranlist, or frames get matched to the wrong elements.
        /// Every OpenElement or OpenComponent needs its matching Close call in reverse order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Layout from the outside in: a header section with the filter row and the button row,
            // then a content section with the results grid, then the hidden transactions modal.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "content-wrapper");
            builder.OpenElement(2, "section");
            builder.AddAttribute(3, "class", "content-header");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "container-fluid");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "row");

            // Opcion de filtro
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-sm-2");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "form-group");
            builder.AddMarkupContent(12, "<label style=\"font-size:12px\">Opcion</label>\r\n                        ");
            builder.OpenElement(13, "select");
            builder.AddAttribute(14, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, capturar));
            builder.AddAttribute(15, "id", "lClaseVehiculo");
            builder.AddAttribute(16, "class", "form-control col-auto");
            builder.AddAttribute(17, "style", " width:180px; font-size: 12px;");
            builder.OpenElement(18, "option");
            // These option values are what capturar parses into SelectedItem. Changing one changes
            // the filter code sent to the service.
            builder.AddAttribute(19, "value", "0");
            builder.AddContent(20, "Todos");
            builder.CloseElement();
            builder.AddMarkupContent(21, "\r\n                            ");
            builder.OpenElement(22, "option");
            builder.AddAttribute(23, "value", "1");
            builder.AddContent(24, "No. Comparendo");
            builder.CloseElement();
            builder.AddMarkupContent(25, "\r\n                            ");
            builder.OpenElement(26, "option");
            builder.AddAttribute(27, "value", "2");
            builder.AddContent(28, "Vigencia");
            builder.CloseElement();
            builder.AddMarkupContent(29, "\r\n                            ");
            builder.OpenElement(30, "option");
            builder.AddAttribute(31, "value", "3");
            builder.AddContent(32, "Fecha Comparendo");
            builder.CloseElement();
            builder.AddMarkupContent(33, "\r\n                            ");
            builder.OpenElement(34, "option");
            builder.AddAttribute(35, "value", "4");
            builder.AddContent(36, "No. Transaccion");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(37, "\r\n                  ");

            // Codigo predial
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "col-3");
            builder.AddMarkupContent(40, "<label style=\"font-size:12px\">Codigo Predial</label>\r\n                        ");
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "input-group");
            builder.OpenElement(43, "input");
            builder.AddAttribute(44, "type", "text");
            builder.AddAttribute(45, "maxlength", "20");
            // The input and its lookup button both read Iscomp, so they are enabled together only
            // under option 1.
            builder.AddAttribute(46, "disabled", Iscomp);
            builder.AddAttribute(47, "class", "form-control col-auto");
            // A value attribute plus an onchange binder is the expanded form of two-way binding.
            // onchange fires when the edit is committed, for example on blur, not on each
            // keystroke.
            builder.AddAttribute(48, "value", BindConverter.FormatValue(pcomp));
            builder.AddAttribute(49, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { pcomp = value; }, pcomp));
            // Tells the renderer that the handler above updates the value attribute. The diff then
            // keeps the DOM value in step with the field after a user edit.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(50, "\r\n                        ");
            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "input-group-append");
            builder.OpenElement(53, "button");
            builder.AddAttribute(54, "type", "button");
            // Opens the Busqueda dialog. After it closes, pcomp takes the value the dialog
            // captured.
            builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowBusqueda));
            builder.AddAttribute(56, "disabled", Iscomp);
            builder.AddAttribute(57, "class", "btn btn-primary");
            builder.AddAttribute(58, "style", "box-shadow:none; border-radius:0; height:28px;");
            builder.AddMarkupContent(59, PuntosSvg);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(60, "\r\n                ");

            // Desde
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "col-1 me-2");
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "form-group");
            builder.AddMarkupContent(65, "<label style=\"font-size:12px\">Desde</label>\r\n                        ");
            builder.OpenElement(66, "input");
            builder.AddAttribute(67, "type", "date");
            builder.AddAttribute(68, "disabled", Isfec);
            builder.AddAttribute(69, "style", "width:125px");
            builder.AddAttribute(70, "class", "form-control col-auto");
            // Date inputs use the yyyy-MM-dd form with invariant culture, which is the value
            // format of an HTML date input. Choosing 5 March 2024 sends "2024-03-05", which parses
            // back to that date at 00:00. Only the first value, from DateTime.Now, carries a time
            // of day.
            builder.AddAttribute(71, "value", BindConverter.FormatValue(desde, "yyyy-MM-dd", CultureInfo.InvariantCulture));
            builder.AddAttribute(72, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime value) => { desde = value; }, desde, "yyyy-MM-dd", CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(73, "\r\n                ");

            // Hasta
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "col-1 ms-4 me-2");
            builder.OpenElement(76, "div");
            builder.AddAttribute(77, "class", "form-group");
            builder.AddMarkupContent(78, "<label style=\"font-size:12px\">Hasta</label>\r\n                            ");
            builder.OpenElement(79, "input");
            builder.AddAttribute(80, "type", "date");
            builder.AddAttribute(81, "disabled", Isfec);
            builder.AddAttribute(82, "style", "width:125px");
            builder.AddAttribute(83, "class", "form-control col-auto");
            builder.AddAttribute(84, "value", BindConverter.FormatValue(hasta, "yyyy-MM-dd", CultureInfo.InvariantCulture));
            builder.AddAttribute(85, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime value) => { hasta = value; }, hasta, "yyyy-MM-dd", CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(86, "\r\n                ");

            // Vigencia
            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "col-1 ms-4");
            builder.OpenElement(89, "div");
            builder.AddAttribute(90, "class", "form-group");
            builder.AddMarkupContent(91, "<label style=\"font-size:12px\">Vigencia</label>\r\n                        ");
            builder.OpenElement(92, "input");
            builder.AddAttribute(93, "type", "number");
            builder.AddAttribute(94, "style", "width:80px;");
            builder.AddAttribute(95, "disabled", Isvig);
            builder.AddAttribute(96, "class", "form-control col-auto");
            // Vigencia is formatted and parsed with invariant culture. It starts at 2023 from
            // OnInitializedAsync.
            builder.AddAttribute(97, "value", BindConverter.FormatValue(vig, CultureInfo.InvariantCulture));
            builder.AddAttribute(98, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => { vig = value; }, vig, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(99, "\r\n                ");

            // Transaccion
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "col-3");
            builder.OpenElement(102, "div");
            builder.AddAttribute(103, "class", "form-group");
            builder.AddMarkupContent(104, "<label style=\"font-size:12px\">Transaccion</label>\r\n                        ");
            builder.OpenElement(105, "div");
            builder.AddAttribute(106, "class", "input-group");
            builder.OpenElement(107, "input");
            builder.AddAttribute(108, "type", "text");
            builder.AddAttribute(109, "disabled", Istran);
            builder.AddAttribute(110, "style", "width:50px");
            builder.AddAttribute(111, "class", "form-control col-auto");
            // tran binds as an int through a text input with no culture argument, so the current
            // culture is used. EnviarDatos can also set it from the modal.
            builder.AddAttribute(112, "value", BindConverter.FormatValue(tran));
            builder.AddAttribute(113, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => { tran = value; }, tran));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(114, "\r\n                            ");
            builder.OpenElement(115, "div");
            builder.AddAttribute(116, "class", "input-group-append");
            builder.OpenElement(117, "button");
            builder.AddAttribute(118, "type", "button");
            // This button does not search directly. It loads the transaction list and opens the
            // modal to pick from.
            builder.AddAttribute(119, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Muestra_tran));
            builder.AddAttribute(120, "disabled", Istran);
            builder.AddAttribute(121, "class", "btn btn-primary");
            builder.AddAttribute(122, "style", "box-shadow:none; border-radius:0; height:28px;");
            builder.AddMarkupContent(123, PuntosSvg);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // Closes the filter row. The markup then places a rule before the row of action
            // buttons.
            builder.AddMarkupContent(124, "\r\n            <hr>\r\n            ");

            // Botones
            builder.OpenElement(125, "div");
            builder.AddAttribute(126, "class", "row bg-transparent");
            builder.OpenElement(127, "div");
            builder.AddAttribute(128, "class", "col-sm-1");
            builder.OpenElement(129, "button");
            builder.AddAttribute(130, "type", "button");
            builder.AddAttribute(131, "Style", "font-size:12px; border-radius:15px;");
            // Consultar queries with the current filter values and replaces the grid's rows.
            builder.AddAttribute(132, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Carga_datos));
            builder.AddAttribute(133, "class", "btn btn-dark");
            builder.AddMarkupContent(134, "\r\n                        Consultar\r\n                    ");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(135, "\r\n                ");
            builder.OpenElement(136, "div");
            builder.AddAttribute(137, "class", "col-sm-3 ms-2");
            builder.OpenElement(138, "button");
            builder.AddAttribute(139, "type", "button");
            builder.AddAttribute(140, "Style", "font-size:12px; border-radius:15px;");
            // Pasar a Coactivo asks for confirmation, then processes with the same values
            // Consultar would use. It does not depend on a query having run first.
            builder.AddAttribute(141, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Procesar));
            builder.AddAttribute(142, "class", "btn btn-danger");
            builder.AddMarkupContent(143, "\r\n                        Pasar a Coactivo\r\n                    ");
            builder.CloseElement();
            builder.CloseElement();
            // The progress bar exists only while bot is true. In Indeterminate mode it animates
            // with no real progress, so the fixed Value and the hidden value text are only for
            // display.
            if (bot)
            {
                builder.OpenElement(144, "div");
                builder.AddAttribute(145, "class", "col ms-2 mt-2 p-0");
                builder.OpenComponent<RadzenProgressBar>(146);
                builder.AddAttribute(147, "Value", 100d);
                builder.AddAttribute(148, "ShowValue", false);
                builder.AddAttribute(149, "Mode", ProgressBarMode.Indeterminate);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(150, "\r\n    ");

            // Grilla de predios
            builder.OpenElement(151, "section");
            builder.AddAttribute(152, "class", "content");
            builder.OpenElement(153, "div");
            builder.AddAttribute(154, "class", "container-fluid");
            builder.OpenElement(155, "div");
            builder.AddAttribute(156, "class", "row");
            builder.OpenElement(157, "div");
            builder.AddAttribute(158, "class", "col-12");
            builder.OpenElement(159, "div");
            builder.AddAttribute(160, "class", "card");
            builder.AddMarkupContent(161, "<div class=\"card-header p-0\" style=\"background-color:#112366;  height: 31px;\"><h5 class=\"card-title ms-2 mt-1\" style=\"color:white\">Predios para Coactivo</h5></div>\r\n                        ");
            builder.OpenElement(162, "div");
            builder.AddAttribute(163, "class", "card-body  mt-1");
            // Main result grid over Itemlist: 8 rows per page with a paging summary, sorting,
            // column resizing, and filters shown as simple inputs with a menu.
            builder.OpenComponent<RadzenDataGrid<Coactivos>>(164);
            builder.AddAttribute(165, "AllowFiltering", true);
            builder.AddAttribute(166, "AllowColumnResize", true);
            builder.AddAttribute(167, "AllowAlternatingRows", false);
            builder.AddAttribute(168, "FilterMode", FilterMode.SimpleWithMenu);
            builder.AddAttribute(169, "AllowGrouping", false);
            builder.AddAttribute(170, "AllowSorting", true);
            builder.AddAttribute(171, "PageSize", 8);
            builder.AddAttribute(172, "AllowPaging", true);
            builder.AddAttribute(173, "PagerHorizontalAlign", HorizontalAlign.Left);
            // The cast matches the grid's Data parameter type. Because the list object itself is
            // passed, a replaced list is picked up on the next render.
            builder.AddAttribute(174, "Data", (IEnumerable<Coactivos>)Itemlist);
            builder.AddAttribute(175, "ColumnWidth", "350px");
            // Column filters are combined with OR, so a row passes if any active filter matches
            // it. Only the id column and the cedula column, which leaves Filterable at the grid's
            // default, can take filters.
            builder.AddAttribute(176, "LogicalFilterOperator", LogicalFilterOperator.Or);
            builder.AddAttribute(177, "ShowPagingSummary", true);
            builder.AddAttribute(178, "IsLoading", isLoading);
            // Columns bind by property name as a string. A renamed property on Coactivos is
            // therefore not caught at compile time.
            builder.AddAttribute(179, "Columns", (RenderFragment)(columnas =>
            {
                columnas.OpenComponent<RadzenDataGridColumn<Coactivos>>(180);
                columnas.AddAttribute(181, "Property", "id");
                columnas.AddAttribute(182, "Title", "Expediente");
                columnas.AddAttribute(183, "Frozen", true);
                columnas.AddAttribute(184, "Width", "130px");
                columnas.AddAttribute(185, "Filterable", true);
                columnas.AddAttribute(186, "HeaderCssClass", "rz-background-color-primary-lighter");
                columnas.CloseComponent();
                columnas.AddMarkupContent(187, "\r\n                                    ");
                columnas.OpenComponent<RadzenDataGridColumn<Coactivos>>(188);
                columnas.AddAttribute(189, "Property", "comparendo");
                columnas.AddAttribute(190, "Title", "Codigo Predial");
                columnas.AddAttribute(191, "Frozen", true);
                columnas.AddAttribute(192, "Width", "210px");
                columnas.AddAttribute(193, "Filterable", false);
                columnas.AddAttribute(194, "HeaderCssClass", "rz-background-color-primary-lighter");
                columnas.CloseComponent();
                columnas.AddMarkupContent(195, "\r\n                                    ");
                columnas.OpenComponent<RadzenDataGridColumn<Coactivos>>(196);
                columnas.AddAttribute(197, "Property", "fecha_comp");
                columnas.AddAttribute(198, "Title", "Fecha");
                columnas.AddAttribute(199, "Width", "120px");
                columnas.AddAttribute(200, "Filterable", false);
                columnas.AddAttribute(201, "HeaderCssClass", "rz-background-color-primary-lighter");
                columnas.CloseComponent();
                columnas.AddMarkupContent(202, "\r\n                                    ");
                columnas.OpenComponent<RadzenDataGridColumn<Coactivos>>(203);
                columnas.AddAttribute(204, "Property", "cedula");
                columnas.AddAttribute(205, "Title", "Cédula");
                columnas.AddAttribute(206, "Width", "140px");
                columnas.AddAttribute(207, "HeaderCssClass", "rz-background-color-primary-lighter");
                columnas.CloseComponent();
                columnas.AddMarkupContent(208, "\r\n                                    ");
                columnas.OpenComponent<RadzenDataGridColumn<Coactivos>>(209);
                columnas.AddAttribute(210, "Property", "nombres");
                columnas.AddAttribute(211, "Title", "Nombre Propietario");
                columnas.AddAttribute(212, "Width", "280px");
                columnas.AddAttribute(213, "Filterable", false);
                columnas.AddAttribute(214, "HeaderCssClass", "rz-background-color-primary-lighter");
                columnas.CloseComponent();
                columnas.AddMarkupContent(215, "\r\n                                    ");
                columnas.OpenComponent<RadzenDataGridColumn<Coactivos>>(216);
                columnas.AddAttribute(217, "Property", "fecha_mdto");
                columnas.AddAttribute(218, "Title", "Fecha Mandanmiento");
                columnas.AddAttribute(219, "Frozen", true);
                columnas.AddAttribute(220, "Filterable", false);
                columnas.AddAttribute(221, "Width", "160px");
                columnas.AddAttribute(222, "HeaderCssClass", "rz-background-color-primary-lighter");
                columnas.CloseComponent();
                columnas.AddMarkupContent(223, "\r\n                                    ");
                columnas.OpenComponent<RadzenDataGridColumn<Coactivos>>(224);
                columnas.AddAttribute(225, "Property", "valor");
                columnas.AddAttribute(226, "Title", "Valor");
                columnas.AddAttribute(227, "Width", "160px");
                columnas.AddAttribute(228, "Filterable", false);
                columnas.AddAttribute(229, "HeaderCssClass", "rz-background-color-primary-lighter");
                columnas.CloseComponent();
                columnas.AddMarkupContent(230, "\r\n                                    ");
                // This column sets no Property, so it binds no field and shows an empty cell of
                // fixed width.
                columnas.OpenComponent<RadzenDataGridColumn<Coactivos>>(231);
                columnas.AddAttribute(232, "Width", "80px");
                columnas.AddAttribute(233, "Filterable", false);
                columnas.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(234, "\r\n\r\n\r\n");

            // Modal de transacciones
            builder.OpenElement(235, "div");
            builder.AddAttribute(236, "class", "modal rz-secondary-lightlight");
            builder.AddAttribute(237, "id", "detalleModal");
            builder.AddAttribute(238, "tabindex", "-1");
            // The modal is a plain div toggled by inline style, not a service dialog. Closing it
            // keeps Tranlist and selectedtran for the next opening.
            builder.AddAttribute(239, "style", $"display: {(mostrarModal ? "block" : "none")};");
            builder.OpenElement(240, "div");
            builder.AddAttribute(241, "class", "modal-dialog modal-lg");
            builder.AddAttribute(242, "style", "border-radius: 30px; box-shadow: 0px 8px 16px rgba(12, 12, 12, 0.8);");
            builder.OpenElement(243, "div");
            builder.AddAttribute(244, "class", "modal-content");
            builder.AddAttribute(245, "style", "border-radius:30px;");
            builder.OpenElement(246, "div");
            builder.AddAttribute(247, "class", "modal-header text-white ");
            builder.AddAttribute(248, "style", "background-color: #112366; border-radius: 30px 30px 0 0; overflow: hidden; height:40px;");
            builder.AddMarkupContent(249, "<h5 class=\"modal-title\">Transacciones Generadas</h5>\r\n                ");
            builder.OpenElement(250, "button");
            builder.AddAttribute(251, "type", "button");
            builder.AddAttribute(252, "class", "close");
            // The header close button and the footer Cerrar button both go to CerrarModal, which
            // hides the modal without touching tran.
            builder.AddAttribute(253, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CerrarModal));
            builder.AddMarkupContent(254, "<span>&times;</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(255, "\r\n            ");
            builder.OpenElement(256, "div");
            builder.AddAttribute(257, "class", "modal-body bg-light bg-gradient");
            // Tranlist starts as an empty list, so this check is false only if the service has
            // returned null.
            if (Tranlist != null)
            {
                builder.OpenComponent<RadzenDataGrid<Transac_Report>>(258);
                builder.AddAttribute(259, "AllowFiltering", true);
                builder.AddAttribute(260, "AllowColumnResize", true);
                builder.AddAttribute(261, "AllowAlternatingRows", false);
                builder.AddAttribute(262, "FilterMode", FilterMode.SimpleWithMenu);
                builder.AddAttribute(263, "AllowGrouping", false);
                builder.AddAttribute(264, "AllowSorting", true);
                builder.AddAttribute(265, "PageSize", 8);
                builder.AddAttribute(266, "AllowPaging", true);
                builder.AddAttribute(267, "PagerHorizontalAlign", HorizontalAlign.Left);
                builder.AddAttribute(268, "Data", (IEnumerable<Transac_Report>)Tranlist);
                builder.AddAttribute(269, "ColumnWidth", "350px");
                // Single selection keeps one row at most, so EnviarDatos, which reads index 0,
                // gets the row that was clicked.
                builder.AddAttribute(270, "SelectionMode", DataGridSelectionMode.Single);
                builder.AddAttribute(271, "LogicalFilterOperator", LogicalFilterOperator.Or);
                builder.AddAttribute(272, "ShowPagingSummary", true);
                builder.AddAttribute(273, "IsLoading", isLoading);
                // The Value and ValueChanged pair is a two-way binding of the grid selection into
                // selectedtran.
                builder.AddAttribute(274, "Value", selectedtran);
                builder.AddAttribute(275, "ValueChanged", EventCallback.Factory.Create<IList<Transac_Report>>(this, (IList<Transac_Report> value) => { selectedtran = value; }));
                builder.AddAttribute(276, "Columns", (RenderFragment)(columnas =>
                {
                    columnas.OpenComponent<RadzenDataGridColumn<Transac_Report>>(277);
                    columnas.AddAttribute(278, "Property", "transaccion");
                    columnas.AddAttribute(279, "Title", "Transacción");
                    columnas.AddAttribute(280, "Frozen", true);
                    columnas.AddAttribute(281, "Width", "190px");
                    columnas.AddAttribute(282, "Filterable", false);
                    columnas.AddAttribute(283, "HeaderCssClass", "rz-background-color-secondary-lighter");
                    columnas.CloseComponent();
                    columnas.AddMarkupContent(284, "\r\n                            ");
                    columnas.OpenComponent<RadzenDataGridColumn<Transac_Report>>(285);
                    columnas.AddAttribute(286, "Property", "fecha");
                    columnas.AddAttribute(287, "Title", "Fecha");
                    columnas.AddAttribute(288, "Width", "120px");
                    columnas.AddAttribute(289, "Filterable", false);
                    columnas.AddAttribute(290, "HeaderCssClass", "rz-background-color-secondary-lighter");
                    columnas.CloseComponent();
                    columnas.AddMarkupContent(291, "\r\n                            ");
                    columnas.OpenComponent<RadzenDataGridColumn<Transac_Report>>(292);
                    columnas.AddAttribute(293, "Property", "No");
                    columnas.AddAttribute(294, "Title", "Cantidad");
                    columnas.AddAttribute(295, "Width", "160px");
                    columnas.AddAttribute(296, "Filterable", false);
                    columnas.AddAttribute(297, "HeaderCssClass", "rz-background-color-secondary-lighter");
                    columnas.CloseComponent();
                    columnas.AddMarkupContent(298, "\r\n                            ");
                    columnas.OpenComponent<RadzenDataGridColumn<Transac_Report>>(299);
                    columnas.AddAttribute(300, "Width", "80px");
                    columnas.AddAttribute(301, "Filterable", false);
                    columnas.AddAttribute(302, "HeaderCssClass", "rz-background-color-secondary-lighter");
                    columnas.CloseComponent();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.AddMarkupContent(303, "\r\n            ");
            builder.OpenElement(304, "div");
            builder.AddAttribute(305, "class", "modal-footer");
            builder.OpenElement(306, "div");
            builder.AddAttribute(307, "class", "row");
            builder.OpenElement(308, "div");
            builder.AddAttribute(309, "class", "col-6");
            builder.OpenElement(310, "button");
            builder.AddAttribute(311, "type", "button");
            builder.AddAttribute(312, "Style", "font-size:12px; border-radius:15px;");
            builder.AddAttribute(313, "class", "btn btn-secondary");
            builder.AddAttribute(314, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CerrarModal));
            builder.AddContent(315, "Cerrar");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(316, "\r\n                    ");
            builder.OpenElement(317, "div");
            builder.AddAttribute(318, "class", "col-6");
            builder.OpenElement(319, "button");
            builder.AddAttribute(320, "type", "button");
            builder.AddAttribute(321, "Style", "font-size:12px; border-radius:15px;");
            builder.AddAttribute(322, "class", "btn btn-primary bg-success text-white");
            // Seleccionar copies the selected transaction number into tran and hides the modal.
            // With nothing selected, the modal stays open.
            builder.AddAttribute(323, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EnviarDatos));
            builder.AddMarkupContent(324, "<span>Seleccionar</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }


        protected override async Task OnInitializedAsync()
        {
            this.Isfec = true;
            this.Isvig = true;
            this.Iscomp = true;
            this.Istran = true;
            this.vig = 2023;
            this.desde = DateTime.Now;
            this.hasta = DateTime.Now;
        }


        /// <summary>
        /// Marks the grids as loading, fetches the transactions through GetListtran with fixed
        /// arguments, then clears the flag and opens the modal. The yield in ShowLoading lets a
        /// loading render happen before the fetch. The explicit StateHasChanged shows the modal
        /// right away; Blazor also renders once the handler completes.
        /// </summary>
        private async Task Muestra_tran()
        {
            await ShowLoading();
            this.Tranlist = await CoactivoServices.GetListtran("P", 1);
            isLoading = false;
            datat = Tranlist.AsQueryable();
            this.MostrarModal();
            this.StateHasChanged();

        }

        /// <summary>
        /// Copies the first selected transaction's number into tran, so the transaction input shows
        /// it on the next render, then hides the modal. A null or empty selection changes nothing,
        /// and any exception is only written to the console.
        /// </summary>
        private async Task EnviarDatos()
        {

            try
            {
                if (selectedtran != null && selectedtran.Any())
                {
                    this.tran = selectedtran[0].transaccion;

                    this.mostrarModal = false;
                    this.StateHasChanged();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error al asignar comparendo: {ex.Message}");
            }
        }


        /// <summary>
        /// Only hides the modal. The event callback re-renders the page afterwards, so no
        /// StateHasChanged call is needed here.
        /// </summary>
        private void CerrarModal()
        {
            this.mostrarModal = false;
        }

        /// <summary>
        /// Only sets the flag. The modal appears on the next render, which Muestra_tran requests
        /// after calling this.
        /// </summary>
        public void MostrarModal()
        {
            this.mostrarModal = true;
        }

        private async Task capturar(ChangeEventArgs e)
        {
           

            SelectedItem = int.Parse(e.Value.ToString());
            if (SelectedItem== 0)
            {
                this.Isfec=true;
                this.Isvig = true;
                this.Iscomp = true;
                this.Istran = true;
            }
            if(SelectedItem == 3)
            {
                this.Isfec = false;
                this.Isvig = true;
                this.Iscomp = true;
                this.Istran = true;
            }

            if (SelectedItem == 2)
            {
                this.Isfec = true;
                this.Isvig = false;
                this.Iscomp = true;
                this.Istran = true;
            }

            if (SelectedItem == 1)
            {
                this.Isfec = true;
                this.Isvig = true;
                this.Iscomp = false;
                this.Istran = true;
            }
            if (SelectedItem == 4)
            {
                this.Isfec = true;
                this.Isvig = true;
                this.Iscomp = true;
                this.Istran = false;
            }
          

        }

        /// <summary>
        /// isLoading is set and left true across the yield, so a render shows the grids loading.
        /// Callers clear it once the service has answered.
        /// </summary>
        private async Task ShowLoading()
        {
            isLoading = true;
            // Task.Yield makes the handler give up control before the service call, so Blazor
            // renders once with isLoading true even if the call later completes at once.
            await Task.Yield();
        }

        /// <summary>
        /// Runs the query with every filter value. SelectedItem tells the service which of them to
        /// use. On an error the grid is emptied and the user is told, so no earlier results pass
        /// for the answer to the new filter.
        /// </summary>
        private async Task Carga_datos()
        {
            try
            {

                await ShowLoading();
                // isLoading stays true until the new list is assigned, so the grid goes straight
                // from its loading state to the new rows.
                this.Itemlist = await CoactivoServices.GetList(SelectedItem, pcomp, desde , hasta , vig , tran);
                data = Itemlist.AsQueryable();
                isLoading = false;

            }

            catch (Exception ex)
            {
                Console.WriteLine("Error en getresoluciones: " + ex.Message);
                // The loading flag is cleared before the alert is awaited, so the grid stops
                // showing as loading while the alert is open.
                isLoading = false;
                this.Itemlist = new List<Coactivos>();
                data = Itemlist.AsQueryable();
                await DialogService.Alert("Error al consultar: " + ex.Message, "Coactivo", options: new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
            }
        }


        private async Task Procesar()
        {
            // Confirm returns a nullable bool. Closing the dialog without pressing a button gives
            // null, which the check below treats the same as No.
            var result = await DialogService.Confirm("Esta seguro..?", "Pasar a Coactivo", new ConfirmOptions() { OkButtonText = "Si", Style = "border-radius:30px; height:220px; width:60em;", CancelButtonText = "No" });

            if (result == true)
            {

                try
                {
                    // StateHasChanged before the long call makes the progress bar appear while
                    // Procesa_Coactivo runs.
                    this.bot = true;
                    this.StateHasChanged();
                    await CoactivoServices.Procesa_Coactivo(SelectedItem, pcomp, desde, hasta, vig, tran);
                    // The success alert is awaited before bot is cleared, so the bar stays until
                    // the user presses Ok. The main grid is not reloaded afterwards, and Itemlist
                    // still holds the last query's rows.
                    await DialogService.Alert("Archivo Procesado.", "Coactivo", options: new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });

                    this.bot = false;
                    this.StateHasChanged();

                }
                catch (Exception ex)
                {
                    // The error is written to the console first; the lines below then remove the
                    // progress bar and show the message in an alert.
                    Console.WriteLine("Error al generar acuerdo: " + ex.Message);
                    // The progress bar goes and the user is told that nothing was processed.
                    this.bot = false;
                    this.StateHasChanged();
                    await DialogService.Alert("Error al procesar: " + ex.Message, "Coactivo", options: new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
                }


            }

        }

        /// <summary>
        /// Copies the service's last captured value into pcomp, replacing anything typed, and logs
        /// it to the console. The method has no await, so it runs to completion at the point where
        /// it is called.
        /// </summary>
        async Task obtenercompare()
        {
            try
            {
                string result = busquedaService.ObtenerUltimoComparendoCapturado();
                this.pcomp = result;
                Console.WriteLine($"result es: {result}");

            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error al asignar comparendo: {ex.Message}");
            }


        }

        /// <summary>
        /// OpenAsync completes only when the Busqueda dialog closes, so the captured value is read
        /// after the user has finished there. The page re-renders once this handler completes,
        /// which shows the new pcomp in the input.
        /// </summary>
        async Task ShowBusqueda()
        {
            await DialogService.OpenAsync<Busqueda>("Busqueda Comparendos Por Cédula", new Dictionary<string, object>(),
                new DialogOptions { Width = "770px", Height = "500px", Style = "border-radius:30px;", Draggable = true, CssClass = "rz-secondary-lighter" });

            obtenercompare();

        }


    }
}
