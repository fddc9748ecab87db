/*
 * Lists property owners in a paged, filterable grid, searches them by document number, and adds or
 * edits them through an in-page modal form. The markup is built by hand in BuildRenderTree from
 * the component's fields: infractores feeds the grid, infractoresobj backs the form, mostrarModal
 * shows or hides the modal, and esModoEditar decides whether the save button calls Agregar or
 * Actualizar. OnInitializedAsync loads the owners from the injected owners service, and the
 * search, add and edit handlers call the same service and put its result into infractores. Every
 * handler is wired through EventCallback with this component as receiver, so Blazor re-renders
 * after it runs and the changed fields reach the page.
 */
using Radzen;
using Radzen.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Coactivos_Predial.Models;
using Coactivos_Predial.Shared.Services.SPropietarios;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;

namespace Coactivos_Predial.Pages.PInfractores
{
    /// <summary>
    /// Routing reaches this component at /Infractores, and all of its page content comes from
    /// BuildRenderTree below.
    /// </summary>
    [Route("/Infractores")]
    
    public class Pinfractores : ComponentBase
    {
        [Inject]
        IJSRuntime js { get; set; }

        [Inject]
        DialogService dialogService { get; set; }

        [Inject]
        IpropietariosService InfractoresService { get; set; }
        [Inject]
        NavigationManager NavigationManager { get; set; }

     
        /// <summary>
        /// Sets the modal's inline display style in BuildRenderTree, block when true and none when
        /// false, so opening and closing the modal needs no script.
        /// </summary>
        private bool mostrarModal = false;
     
        /// <summary>
        /// Grid data. It stays null until a load returns owners, and the grid then shows no rows; a
        /// search that finds nothing sets it to an empty list instead of null.
        /// </summary>
        List<Propietarios> infractores { get; set; }
        /// <summary>
        /// Form model for the modal. MostrarModal swaps in a fresh object and EditarInfractor swaps
        /// in a copy of a row, so the form inputs never write into the grid's own row objects.
        /// </summary>
        private Propietarios infractoresobj = new Propietarios();
        /// <summary>
        /// Search text. It is updated only on the input's change event, which fires when the edited
        /// field loses focus, not on each keystroke.
        /// </summary>
        string buscarnit = "";
       
        /// <summary>
        /// Set by EditarInfractor and MostrarModal, and read twice: for the save button's label
        /// when rendering, and again for its action when the button is clicked.
        /// </summary>
        bool esModoEditar = false; // Variable booleana para determinar si estamos en modo de edición
        IQueryable<Propietarios> data;
        /// <summary>
        /// True while OnInitializedAsync waits for the list. It is passed to the grid's IsLoading
        /// so the grid shows its loading indicator.
        /// </summary>
        bool isLoading = false;

        /// <summary>
        /// Each call carries a sequence number that the renderer uses to match this output against
        /// the previous render, so the numbers should stay literal constants tied to their place in
        /// the code. The options loop reuses 138 to 140 on every pass, which is how a loop at one
        /// source position is meant to look.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-fluid");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card");

            // Encabezado: título, búsqueda por cédula y botón agregar
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "card-header p-0");
            builder.AddAttribute(10, "style", "background-color: #112366; height: 41px;");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "row ps-1");
            // AddMarkupContent emits this title as one static block, with no diffing inside it.
            builder.AddMarkupContent(13, "<div class=\"col-8 mt-2 p-0\"><h5 class=\"card-title  ms-3\" style=\"color:white\">Propietarios</h5></div>");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "col-md-3 mt-2");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "input-group input-group-sm ");
            builder.OpenElement(18, "input");
            builder.AddAttribute(19, "type", "text");
            builder.AddAttribute(20, "id", "buscarnit");
            builder.AddAttribute(21, "name", "searchString");
            builder.AddAttribute(22, "class", "form-control float-right mb-2  ms-5");
            builder.AddAttribute(23, "placeholder", "Buscar por cédula");
            // Together with the next two lines this does what @bind on buscarnit would generate.
            // FormatValue turns the field into the string the browser shows.
            builder.AddAttribute(24, "value", BindConverter.FormatValue(buscarnit));
            // The binder writes the text from the change event into buscarnit. It runs no search;
            // only the button below does.
            builder.AddAttribute(25, "onchange", EventCallback.Factory.CreateBinder(this, valor => buscarnit = valor, buscarnit));
            // Marks value as the attribute that the onchange handler updates, as @bind does, so
            // the renderer keeps the typed text and the field in step.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "input-group-append mb-2");
            builder.OpenElement(28, "button");
            builder.AddAttribute(29, "type", "button");
            // When the user clicks this button, focus leaves the text field first and its change
            // event fires, so the typed value is normally in buscarnit before findbycedula runs.
            builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, findbycedula));
            builder.AddAttribute(31, "class", "bg-white border-0 h-100");
            builder.AddMarkupContent(32, "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" fill=\"primary\" class=\"bi bi-search\" viewBox=\"0 0 16 16\"><path d=\"M11.742 10.344a6.5 6.5 0 1 0-1.397 1.398h-.001c.03.04.062.078.098.115l3.85 3.85a1 1 0 0 0 1.415-1.414l-3.85-3.85a1.007 1.007 0 0 0-.115-.1zM12 6.5a5.5 5.5 0 1 1-11 0 5.5 5.5 0 0 1 11 0z\"></path></svg>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "ms-4 col p-0");
            builder.AddAttribute(35, "style", "margin-top: 0.5em;");
            builder.OpenComponent<RadzenButton>(36);
            builder.AddAttribute(37, "type", "button");
            builder.AddAttribute(38, "Icon", "add");
            builder.AddAttribute(39, "Size", ButtonSize.Small);
            builder.AddAttribute(40, "ButtonStyle", ButtonStyle.Primary);
            builder.AddAttribute(41, "class", "rz-border-radius-1");
            // The add button always opens the form in add mode with a new blank owner; see
            // MostrarModal.
            builder.AddAttribute(42, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => MostrarModal(false)));
            builder.AddAttribute(43, "Style", "margin-top: -2%;");
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Grilla de propietarios
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "card-body  mt-1");
            // Grid setup: 8 rows per page, sorting, per-column filter menus, and a paging summary
            // under the rows.
            builder.OpenComponent<RadzenDataGrid<Propietarios>>(46);
            builder.AddAttribute(47, "AllowFiltering", true);
            builder.AddAttribute(48, "AllowColumnResize", true);
            builder.AddAttribute(49, "AllowAlternatingRows", false);
            builder.AddAttribute(50, "FilterMode", FilterMode.SimpleWithMenu);
            builder.AddAttribute(51, "AllowGrouping", false);
            builder.AddAttribute(52, "AllowSorting", true);
            builder.AddAttribute(53, "PageSize", 8);
            builder.AddAttribute(54, "AllowPaging", true);
            builder.AddAttribute(55, "PagerHorizontalAlign", HorizontalAlign.Left);
            // The cast only fixes the parameter type. The grid reads whatever list infractores
            // holds at render time, so a handler that reassigns it changes the rows on the next
            // render.
            builder.AddAttribute(56, "Data", (IEnumerable<Propietarios>)infractores);
            builder.AddAttribute(57, "ColumnWidth", "350px");
            // With Or, a row passes when any active column filter matches it, not all of them.
            // Only Documento and Nombre are filterable, so filtering on both keeps rows that match
            // either one.
            builder.AddAttribute(58, "LogicalFilterOperator", LogicalFilterOperator.Or);
            builder.AddAttribute(59, "ShowPagingSummary", true);
            builder.AddAttribute(60, "IsLoading", isLoading);
            builder.AddAttribute(61, "Columns", (RenderFragment)(columnas =>
            {
                columnas.OpenComponent<RadzenDataGridColumn<Propietarios>>(62);
                // Radzen looks up these Property strings by name on Propietarios, so renaming a
                // model property means updating the string too. Frozen keeps Documento and Nombre
                // visible when the grid scrolls sideways.
                columnas.AddAttribute(63, "Property", "documento");
                columnas.AddAttribute(64, "Title", "Documento");
                columnas.AddAttribute(65, "Frozen", true);
                columnas.AddAttribute(66, "Width", "140px");
                columnas.AddAttribute(67, "Filterable", true);
                columnas.AddAttribute(68, "HeaderCssClass", "rz-background-color-primary-lighter");
                columnas.CloseComponent();

                columnas.OpenComponent<RadzenDataGridColumn<Propietarios>>(69);
                columnas.AddAttribute(70, "Property", "nombre");
                columnas.AddAttribute(71, "Title", "Nombre");
                columnas.AddAttribute(72, "Frozen", true);
                columnas.AddAttribute(73, "Width", "160px");
                columnas.AddAttribute(74, "Filterable", true);
                columnas.AddAttribute(75, "HeaderCssClass", "rz-background-color-primary-lighter");
                columnas.CloseComponent();

                columnas.OpenComponent<RadzenDataGridColumn<Propietarios>>(76);
                columnas.AddAttribute(77, "Property", "tel");
                columnas.AddAttribute(78, "Title", "Teléfono");
                columnas.AddAttribute(79, "Width", "80px");
                columnas.AddAttribute(80, "Filterable", false);
                columnas.AddAttribute(81, "HeaderCssClass", "rz-background-color-primary-lighter");
                columnas.CloseComponent();

                columnas.OpenComponent<RadzenDataGridColumn<Propietarios>>(82);
                columnas.AddAttribute(83, "Property", "correo");
                columnas.AddAttribute(84, "Title", "Email");
                columnas.AddAttribute(85, "Width", "130px");
                columnas.AddAttribute(86, "Filterable", false);
                columnas.AddAttribute(87, "HeaderCssClass", "rz-background-color-primary-lighter");
                columnas.CloseComponent();

                columnas.OpenComponent<RadzenDataGridColumn<Propietarios>>(88);
                columnas.AddAttribute(89, "Width", "80px");
                columnas.AddAttribute(90, "Filterable", false);
                columnas.AddAttribute(91, "FilterValue", false);
                columnas.AddAttribute(92, "HeaderCssClass", "rz-background-color-primary-lighter");
                // The template runs once per row, and each button's lambda captures that row's
                // infractor, so a click edits exactly the row the button sits in.
                columnas.AddAttribute(93, "Template", (RenderFragment<Propietarios>)(infractor => celda =>
                {
                    celda.OpenElement(94, "button");
                    celda.AddAttribute(95, "type", "button");
                    celda.AddAttribute(96, "style", "font-size:12px; border-radius: 15px; height: 30px; display: flex; align-items: center;");
                    celda.AddAttribute(97, "class", "btn btn-primary");
                    celda.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditarInfractor(infractor)));
                    celda.AddContent(99, "Editar");
                    celda.CloseElement();
                }));
                columnas.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Modal para agregar o editar propietarios
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "modal rz-secondary-lightlight");
            builder.AddAttribute(102, "id", "detalleModal");
            builder.AddAttribute(103, "tabindex", "-1");
            builder.AddAttribute(104, "style", "display: " + (mostrarModal ? "block" : "none") + ";");
            builder.OpenElement(105, "div");
            builder.AddAttribute(106, "class", "modal-dialog modal-lg");
            builder.AddAttribute(107, "style", "border-radius: 30px; box-shadow: 0px 8px 16px rgba(12, 12, 12, 0.8);");
            builder.OpenElement(108, "div");
            builder.AddAttribute(109, "class", "modal-content");
            builder.AddAttribute(110, "style", "border-radius:30px;");

            builder.OpenElement(111, "div");
            builder.AddAttribute(112, "class", "modal-header text-white ");
            builder.AddAttribute(113, "style", "background-color: #3679D3; border-radius: 30px 30px 0 0; overflow: hidden; height:40px;");
            builder.AddMarkupContent(114, "<h5 class=\"modal-title\">Editar Propietarios</h5>");
            // This header button closes the modal like the footer Cerrar button.
            builder.OpenComponent<RadzenButton>(115);
            builder.AddAttribute(116, "type", "button");
            builder.AddAttribute(117, "Size", ButtonSize.Small);
            builder.AddAttribute(118, "ButtonStyle", ButtonStyle.Primary);
            builder.AddAttribute(119, "class", "rz-border-radius-1");
            builder.AddAttribute(120, "Style", "margin-top: 1%;");
            builder.AddAttribute(207, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, CerrarModal));
            builder.AddAttribute(121, "ChildContent", (RenderFragment)(contenido =>
            {
                contenido.AddMarkupContent(122, "<span>&times;</span>");
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(123, "div");
            builder.AddAttribute(124, "class", "modal-body bg-light bg-gradient");
            // Guards the form body. If infractoresobj were null, the modal would show only its
            // header and footer. MostrarModal and EditarInfractor both set a non-null object
            // before they show the modal.
            if (infractoresobj != null)
            {
                builder.OpenElement(125, "div");
                builder.AddAttribute(126, "class", "row");
                builder.OpenElement(127, "div");
                builder.AddAttribute(128, "class", "col-sm-3");
                builder.OpenElement(129, "div");
                builder.AddAttribute(130, "class", "form-group");
                builder.AddMarkupContent(131, "<label style=\"font-size:12px\">Tipo Identificación</label>");
                builder.OpenElement(132, "select");
                builder.AddAttribute(133, "id", "cars");
                builder.AddAttribute(134, "class", "form-control col-auto");
                builder.AddAttribute(135, "style", "font-weight: bold; font-size:12px");
                builder.AddAttribute(136, "value", BindConverter.FormatValue(infractoresobj.tipo_id));
                // The int binder parses the chosen option's value into tipo_id; for example,
                // picking "Nit" stores 4. The option list is fixed here and skips some numbers, so
                // a stored tipo_id outside it has no option for the select to show.
                builder.AddAttribute(137, "onchange", EventCallback.Factory.CreateBinder(this, (int valor) => infractoresobj.tipo_id = valor, infractoresobj.tipo_id));
                builder.SetUpdatesAttributeName("value");
                var tiposIdentificacion = new[]
                {
                    ("1", "Cedula Ciudadania"),
                    ("2", "Tarjeta Identidad"),
                    ("3", "Cedula Extranjeria"),
                    ("4", "Nit"),
                    ("6", "Pasaporte"),
                    ("7", "Carnet Diplomatico"),
                    ("9", "Cedula Venezolana")
                };
                // Each tuple becomes one option, with the numeric code as its value text and the
                // name as its label.
                foreach (var (valor, texto) in tiposIdentificacion)
                {
                    builder.OpenElement(138, "option");
                    builder.AddAttribute(139, "value", valor);
                    builder.AddContent(140, texto);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(141, "div");
                builder.AddAttribute(142, "class", "col-md-8");
                builder.OpenElement(143, "div");
                builder.AddMarkupContent(144, "<label style=\"font-size:12px\">Cédula Propietario</label>");
                builder.OpenElement(145, "input");
                builder.AddAttribute(146, "type", "text");
                builder.AddAttribute(147, "class", "form-control");
                builder.AddAttribute(148, "maxlength", "13");
                builder.AddAttribute(149, "style", "font-weight: bold;");
                // The document field allows 13 characters and has no keypress filter. Its string
                // value goes in directly rather than through BindConverter, which would give the
                // same text for a string.
                builder.AddAttribute(150, "value", infractoresobj.documento);
                builder.AddAttribute(206, "onchange", EventCallback.Factory.CreateBinder(this, valor => infractoresobj.documento = valor, infractoresobj.documento));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(151, "div");
                builder.AddAttribute(152, "class", "row");
                builder.OpenElement(153, "div");
                builder.AddAttribute(154, "class", "col");
                builder.AddMarkupContent(155, "<label style=\"font-size:12px\">Nombre Propietario</label>");
                builder.OpenElement(156, "input");
                builder.AddAttribute(157, "type", "text");
                // This inline script returns false for three character codes, so the browser drops
                // those keystrokes. It filters only typing, not pasted or dropped text, and the
                // correo and tel fields below repeat the same filter.
                builder.AddAttribute(158, "onkeypress", "return (event.charCode != 39 && event.charCode != 34 && event.charCode != 44)");
                builder.AddAttribute(159, "class", "form-control");
                builder.AddAttribute(160, "maxlength", "30");
                builder.AddAttribute(161, "value", BindConverter.FormatValue(infractoresobj.nombre));
                builder.AddAttribute(162, "onchange", EventCallback.Factory.CreateBinder(this, valor => infractoresobj.nombre = valor, infractoresobj.nombre));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(163, "div");
                builder.AddAttribute(164, "class", "row");
                builder.OpenElement(165, "div");
                builder.AddAttribute(166, "class", "col");
                builder.AddMarkupContent(167, "<label style=\"font-size:12px\">Correo:</label>");
                builder.OpenElement(168, "input");
                builder.AddAttribute(169, "type", "text");
                builder.AddAttribute(170, "onkeypress", "return (event.charCode != 39 && event.charCode != 34 && event.charCode != 44)");
                builder.AddAttribute(171, "class", "form-control");
                builder.AddAttribute(172, "maxlength", "40");
                builder.AddAttribute(173, "value", BindConverter.FormatValue(infractoresobj.correo));
                builder.AddAttribute(174, "onchange", EventCallback.Factory.CreateBinder(this, valor => infractoresobj.correo = valor, infractoresobj.correo));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(175, "div");
                builder.AddAttribute(176, "class", "col");
                builder.AddMarkupContent(177, "<label style=\"font-size:12px\">Téléfono:</label>");
                builder.OpenElement(178, "input");
                builder.AddAttribute(179, "type", "text");
                builder.AddAttribute(180, "onkeypress", "return (event.charCode != 39 && event.charCode != 34 && event.charCode != 44)");
                builder.AddAttribute(181, "class", "form-control");
                builder.AddAttribute(182, "maxlength", "15");
                builder.AddAttribute(183, "value", BindConverter.FormatValue(infractoresobj.tel));
                builder.AddAttribute(184, "onchange", EventCallback.Factory.CreateBinder(this, valor => infractoresobj.tel = valor, infractoresobj.tel));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(185, "div");
            builder.AddAttribute(186, "class", "modal-footer rz-secondary-lightlight border-0");
            builder.OpenElement(187, "div");
            builder.AddAttribute(188, "class", "row");
            builder.OpenElement(189, "div");
            builder.AddAttribute(190, "class", "col-6");
            builder.OpenElement(191, "button");
            builder.AddAttribute(192, "type", "button");
            builder.AddAttribute(193, "style", "font-size:12px; border-radius:15px;");
            builder.AddAttribute(194, "class", "btn btn-secondary");
            builder.AddAttribute(195, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CerrarModal));
            builder.AddContent(196, "Cerrar");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(197, "div");
            builder.AddAttribute(198, "class", "col-6");
            builder.OpenElement(199, "button");
            builder.AddAttribute(200, "type", "button");
            builder.AddAttribute(201, "style", "font-size:12px; border-radius:15px;");
            builder.AddAttribute(202, "class", "btn btn-primary bg-success text-white");
            // The lambda reads esModoEditar at click time, not at render time, so one button
            // either inserts a new owner or updates the loaded copy, depending on how the modal
            // was opened. The label below follows the same flag.
            builder.AddAttribute(203, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => esModoEditar ? Actualizar(infractoresobj) : Agregar()));
            if (esModoEditar)
            {
                builder.AddMarkupContent(204, "<span>Actualizar</span>");
            }
            else
            {
                builder.AddMarkupContent(205, "<span>Agregar</span>");
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// ShowLoading leaves isLoading true, so the grid shows its loading state while GetAll is
        /// awaited.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            await ShowLoading();
            
            // Every owner returned by GetAll is kept, and the grid pages them 8 at a time; an
            // empty or non-list result leaves infractores null.
            if (await InfractoresService.GetAll() is List<Propietarios> tmp && tmp.Any())
            {
                infractores = tmp;

                data = infractores.AsQueryable();
            }
            // isLoading is cleared whether or not owners came back. If GetAll throws, this line is
            // not reached and the flag stays true.
            isLoading = false;
        }

        async Task ShowLoading()
        {
            // The Task.Yield lets a render see isLoading true; the caller clears it once its data
            // has arrived.
            isLoading = true;
            await Task.Yield();
        }

        async Task findbycedula()
        {
            // The text is sent as typed, including an empty string, and only a non-empty List
            // result replaces the rows. The result replaces the whole list; the full list comes
            // back only on reload or after a successful add or update, both of which call GetAll.
            if (await InfractoresService.GetInfractoresByCedula(buscarnit) is List<Propietarios> tmp && tmp.Count > 0)
            {
                infractores = tmp;
            }
            else
            {
                // Keeps infractores a non-null, empty list after a search that matches nothing, so
                // the grid shows zero rows with its pager.
                infractores = new List<Propietarios>();
            }
        }

        /// <summary>
        /// A value greater than 0 from Add closes the modal and reloads the list, so the new owner
        /// appears in the grid. Anything else, or a refused insert such as a document already on
        /// file, is told to the user and leaves the modal open.
        /// </summary>
        async Task Agregar()
        {
            int tmp = 0;
            try
            {
                // If Add throws, the message goes to the console and tmp stays 0, so the failure
                // ends in the same alert as a result of 0.
                tmp = await InfractoresService.Add(infractoresobj);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error al agregar el propietario: " + ex.Message);
            }

            if (tmp > 0)
            {
                mostrarModal = false;
                // GetAll's result is assigned as it comes, without the non-empty check used in
                // OnInitializedAsync, and this drops any search that was in place. infractoresobj
                // still holds the saved values, but the next add replaces it through
                // MostrarModal(false).
                infractores = await InfractoresService.GetAll();
            }
            else
            {
                // The modal stays open with the entered values, so the user can correct them and
                // press Agregar again.
                await dialogService.Alert("No se pudo agregar el propietario.", "Alerta", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
            }
        }

        private void EditarInfractor(Propietarios infractor)
        {
            
            // The form edits a copy of the grid row, so the grid keeps the stored values until
            // Actualizar saves and reloads them, and closing without saving changes nothing.
            infractoresobj = new Propietarios { id = infractor.id, tipo_id = infractor.tipo_id, ntipo = infractor.ntipo, documento = infractor.documento, nombre = infractor.nombre, tel = infractor.tel, correo = infractor.correo }; // Establecer el infractor seleccionado para la edición
            // With this flag set, the footer button reads Actualizar and calls Actualizar with
            // this copy.
            esModoEditar = true; // Establecer el modo de edición
            mostrarModal = true; // Mostrar el modal de edición

        }

        /// <summary>
        /// The result of EditInfractores decides the outcome: a value greater than 0 is taken as
        /// success and the list is reloaded; 0 or less, or a refused update, is told to the user
        /// and leaves the modal open.
        /// </summary>
        async Task Actualizar(Propietarios infractor)
        {
            // Actualizar el infractor en la base de datos 

           int result = 0;
           try
           {
               // If EditInfractores throws, the message is logged and result stays 0, which leads
               // into the failure branch below.
               result = await InfractoresService.EditInfractores(infractor);
           }
           catch (Exception ex)
           {
               Console.WriteLine("Error al actualizar el infractor: " + ex.Message);
           }

            
            if (result>0)
            {
                // Mostrar un modal de confirmación
               
                mostrarModal = true;
                // Refrescar la página para actualizar los datos
                infractores = await InfractoresService.GetAll();
                // StateHasChanged renders the reloaded list while mostrarModal is still true. The
                // next line then hides the modal, and the render that follows the click handler
                // applies that.
                StateHasChanged();
                mostrarModal = false;
            }
            else
            {
              
                Console.WriteLine("Error al actualizar el infractor.");
                await dialogService.Alert("No se pudo actualizar el propietario.", "Alerta", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
            }
        }
       
        public void MostrarModal(bool nkey)
        {
            
            mostrarModal = true;
            // The argument becomes the mode. The only caller shown is the add button, which passes
            // false.
            esModoEditar = nkey;

            // With nkey false, a blank owner always replaces the form model and drops whatever a
            // previous add or edit left there. With nkey true, the current infractoresobj is kept
            // unless it is null; for example, MostrarModal(true) after EditarInfractor reopens
            // that same copy.
            if (!esModoEditar || infractoresobj == null)
            {
                // tipo_id starts as 1, the "Cedula Ciudadania" that the select shows first.
                infractoresobj = new Propietarios { tipo_id = 1 };
            }            
        }

        private void CerrarModal()
        {
            // Only hides the modal. infractoresobj and esModoEditar keep their values until
            // MostrarModal or EditarInfractor replaces them, and because the form holds a copy,
            // unsaved typing never reaches the grid.
            mostrarModal = false;
        }    
    }
}
