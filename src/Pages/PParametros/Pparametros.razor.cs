/*
 * Blazor component served at /Parametrospage that builds its whole UI in C# render-tree code. It
 * edits one system-parameters record and a grid of process states, each with a percentage.
 * OnInitializedAsync loads both through IParametroService. Inputs write back into param_obj
 * through change binders, and the save button validates with IsValid before calling
 * EditParametros. A state is edited by copying its grid row into estadoobj and showing a modal;
 * Actualizar sends that copy with EditEstados and reloads the list. The tab flags and
 * mostrarModal1 are fields read on every render, and event handlers change them, after which the
 * component re-renders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Coactivos_Predial.Models;
using System.ComponentModel.DataAnnotations;
using Coactivos_Predial.Shared.Services.SParametros;
namespace Coactivos_Predial.Pages.PParametros;
[Route("/Parametrospage")]
public class Pparametros : ComponentBase
{
    private  bool mostrarModal = false;
    /// <summary>
    /// Drives the state modal. BuildDetalleModal turns it into display block or none. Editar and
    /// MostrarModal1 set it; CerrarModal1 and a successful Actualizar clear it.
    /// </summary>
    private  bool mostrarModal1 = false;
    public bool isLoading = false;
    /// <summary>
    /// Set by Editar and MostrarModal1. MostrarModal1 reads it to decide whether to keep the
    /// current estadoobj or replace it with a fresh instance.
    /// </summary>
    private bool esModoEditar = false;
 
    [Inject]
    private IParametroService ParametroService { get; set; }
    [Inject]
    private DialogService DialogService { get; set; }
    [Inject]
    private IJSRuntime JSRuntime { get; set; }
    /// <summary>
    /// Tab flags, of which displayTabs leaves exactly one true for numbers 1 to 5. tab1 starts
    /// true, so the Liquidación panel shows first and the grid is not built on the first render.
    /// </summary>
    private bool tab1 = true;
    private bool tab2;
    private bool tab3;
    private bool tab4;
    private bool tab5;
    /// <summary>
    /// Null until OnInitializedAsync finishes loading, and replaced with a freshly fetched list
    /// after each successful Actualizar.
    /// </summary>
    private List<Estados_proc> estados_list { get; set; }
    private IQueryable<Estados_proc> data;
    /// <summary>
    /// Starts as an empty instance so the first render can read param_obj.nombre and the other
    /// fields before getparametros has replaced it.
    /// </summary>
    public Coactivos_Predial.Models.Parametros param_obj { get; set; } = new Coactivos_Predial.Models.Parametros();
    /// <summary>
    /// Holds the copy of the row being edited in the modal, so modal inputs never touch the objects
    /// held in estados_list.
    /// </summary>
    private Estados_proc estadoobj = new Estados_proc();
    /// <summary>
    /// Written by IsValid with the first empty required field, and by Editparm when the save
    /// throws.
    /// </summary>
    public string errorMessage { get; set; }

    /// <summary>
    /// Builds the page card around an EditForm, then renders the modal after the card, so the modal
    /// sits outside the form markup.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-fluid");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-md-12");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "card card-primary");
        builder.AddMarkupContent(8, "<div class=\"card-header p-0\" style=\"background-color:#112366; height: 31px \"><h5 class=\"card-title ms-3\" style=\"color:white\">Parámetros Del Sistema</h5></div>");
        // Blazor renders once before OnInitializedAsync completes. Here the form gets the
        // placeholder param_obj, and after the load it gets the fetched instance as Model.
        builder.OpenComponent<EditForm>(9);
        builder.AddAttribute(10, "Model", param_obj);
        // The EditContext argument is ignored. Each render passes the same BuildFormContent method
        // as the form's content.
        builder.AddAttribute(11, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // The region gives BuildDetalleModal its own sequence numbering, so its numbers 0 to 76 do
        // not clash with the 0 to 12 used here.
        builder.OpenRegion(12);
        BuildDetalleModal(builder);
        builder.CloseRegion();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "ul");
        builder.AddAttribute(1, "class", "nav nav-tabs");
        builder.AddAttribute(2, "id", "custom-content-below-tab");
        builder.AddAttribute(3, "role", "tablist");
        // Only tabs 1 and 3 get buttons, so in practice the user can switch only between the
        // Liquidación panel and the Valor Adicional grid.
        AddTabButton(builder, 4, tab1, 1, "Liquidación");
        AddTabButton(builder, 5, tab3, 3, "Valor Adicional");
        builder.CloseElement();

        // Each conditional block uses its own fixed sequence numbers, which lets the diff match
        // elements correctly when the active tab changes.
        if (tab1)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "tab-content");
            builder.AddAttribute(8, "id", "custom-content-below-tabContent");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "tab-pane fade show active");
            builder.AddAttribute(11, "id", "contenidoLiquidacion");
            builder.AddAttribute(12, "role", "tabpanel");
            builder.AddAttribute(13, "aria-labelledby", "pestañaLiquidacion");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "card-body");
            builder.AddMarkupContent(16, "<hr color=\"lightgray\" style=\"background-color:ghostwhite\" size=\"3\">");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "row");
            // Each field gets its own region sequence (19, 20, 23…), and the lambda writes the
            // edited text straight into param_obj. For example, the Secretaría input accepts up to
            // 80 characters.
            AddTextField(builder, 19, "col-sm-5", "Secretaría", "80", "form-control col-md-7 col-auto", "font-weight: bold;", param_obj.nombre, value => param_obj.nombre = value);
            AddTextField(builder, 20, "col-sm-5", "Ciudad", "40", "form-control", null, param_obj.ciudad, value => param_obj.ciudad = value);
            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "row");
            AddTextField(builder, 23, "col-sm-4", "Dirección", "60", "form-control col-auto", null, param_obj.dir, value => param_obj.dir = value);
            AddTextField(builder, 24, "col-sm-4", "Nit", "15", "form-control col-auto", null, param_obj.nit, value => param_obj.nit = value);
            AddTextField(builder, 25, "col-sm-4", "Correo", "60", "form-control", null, param_obj.correo, value => param_obj.correo = value);
            builder.CloseElement();

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "row");
            AddTextField(builder, 28, "col-sm-4", "Teléfono", "15", "form-control", null, param_obj.tel, value => param_obj.tel = value);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        if (tab3)
        {
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "tab-pane");
            builder.AddAttribute(31, "id", "custom-content-below-messages");
            builder.AddAttribute(32, "role", "tabpanel");
            builder.AddAttribute(33, "aria-labelledby", "pestañaResoluciones");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "card-body");
            builder.AddMarkupContent(36, "<hr color=\"lightgray\" style=\"background-color:ghostwhite\" size=\"3\">");
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "row");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "col-sm-4");
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "form-check");
            builder.OpenElement(43, "input");
            builder.AddAttribute(44, "class", "form-check-input");
            builder.AddAttribute(45, "type", "checkbox");
            // The checkbox mirrors cobra_adicional. The binder converts the change event's value
            // back to that property's type and assigns it.
            builder.AddAttribute(46, "checked", BindConverter.FormatValue(param_obj.cobra_adicional));
            builder.AddAttribute(47, "onchange", EventCallback.Factory.CreateBinder(this, value => param_obj.cobra_adicional = value, param_obj.cobra_adicional));
            // Marks checked as the attribute the onchange handler keeps current, so the renderer
            // keeps the DOM and the model in sync.
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(48, "<label style=\"font-size:12px\" class=\"form-check-label\">Cobra Valor Adicional</label>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(49, "<br>");

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "card-body  mt-1");
            builder.OpenComponent<RadzenDataGrid<Estados_proc>>(52);
            builder.AddAttribute(53, "AllowFiltering", true);
            builder.AddAttribute(54, "AllowColumnResize", true);
            builder.AddAttribute(55, "AllowAlternatingRows", false);
            builder.AddAttribute(56, "FilterMode", FilterMode.SimpleWithMenu);
            builder.AddAttribute(57, "AllowGrouping", false);
            builder.AddAttribute(58, "AllowSorting", true);
            // Eleven rows per page; for example, 25 states would page as 11, 11 and 3.
            builder.AddAttribute(59, "PageSize", 11);
            builder.AddAttribute(60, "AllowPaging", true);
            builder.AddAttribute(61, "PagerHorizontalAlign", HorizontalAlign.Left);
            // The grid reads estados_list directly. The modal edits a copy, and Actualizar reloads
            // the list once the change is saved.
            builder.AddAttribute(62, "Data", (IEnumerable<Estados_proc>)estados_list);
            builder.AddAttribute(63, "ColumnWidth", "350px");
            builder.AddAttribute(64, "LogicalFilterOperator", LogicalFilterOperator.Or);
            builder.AddAttribute(65, "ShowPagingSummary", true);
            // isLoading is passed through to the grid's loading indicator on each render.
            builder.AddAttribute(66, "IsLoading", isLoading);
            builder.AddAttribute(67, "Columns", (RenderFragment)BuildColumnas);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "card-footer");
        builder.OpenElement(70, "div");
        builder.AddAttribute(71, "class", "row bg-transparent");
        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "col-sm-1");
        builder.OpenElement(74, "button");
        builder.AddAttribute(75, "type", "button");
        builder.AddAttribute(76, "Style", "font-size:12px; border-radius:15px;");
        // Saving goes through Editparm, which validates before writing anything.
        builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Editparm));
        builder.AddAttribute(78, "class", "btn btn-dark");
        builder.AddContent(79, "Guardaar");
        builder.CloseElement();
        builder.OpenElement(80, "input");
        builder.AddAttribute(81, "type", "hidden");
        builder.AddAttribute(82, "id", "lId");
        // Renders param_obj.id into a hidden input with id lId, bound back to the same property.
        builder.AddAttribute(83, "value", BindConverter.FormatValue(param_obj.id));
        builder.AddAttribute(84, "onchange", EventCallback.Factory.CreateBinder(this, value => param_obj.id = value, param_obj.id));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        // A plain link to /Principal. It navigates away without calling Editparm, so edits not yet
        // saved are not sent.
        builder.AddMarkupContent(85, "<div class=\"col-sm-3 ms-2\"><a href=\"/Principal\" Style=\"font-size:12px; border-radius:15px;\" class=\"btn btn-primary pull-right\">Cerrar</a></div>");
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Adds three columns bound to the Estados_proc properties by name, plus a template column that
    /// renders one Editar button per row.
    /// </summary>
    private void BuildColumnas(RenderTreeBuilder builder)
    {
        AddColumna(builder, 0, "id", "Id", "70px");
        AddColumna(builder, 1, "nombre", "Estado Del Proceso", "160px");
        AddColumna(builder, 2, "porc", "Porcentaje", "80px");

        builder.OpenComponent<RadzenDataGridColumn<Estados_proc>>(3);
        builder.AddAttribute(4, "Width", "80px");
        builder.AddAttribute(5, "FilterValue", false);
        builder.AddAttribute(6, "Filterable", false);
        builder.AddAttribute(7, "HeaderCssClass", "rz-background-color-secondary-lighter");
        builder.AddAttribute(8, "Template", (RenderFragment<Estados_proc>)(estado => templateBuilder =>
        {
            templateBuilder.OpenElement(0, "button");
            templateBuilder.AddAttribute(1, "type", "button");
            templateBuilder.AddAttribute(2, "class", "btn btn-primary");
            templateBuilder.AddAttribute(3, "Style", "font-size:12px;border-radius:15px;");
            // The template lambda captures the row passed to it, so each button opens the modal
            // for its own row.
            templateBuilder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Editar(estado)));
            templateBuilder.AddContent(5, "Editar");
            templateBuilder.CloseElement();
        }));
        builder.CloseComponent();
    }

    private static void AddColumna(RenderTreeBuilder builder, int sequence, string property, string title, string width)
    {
        // The region lets every column use sequence numbers 0 to 5 while the caller passes
        // distinct outer numbers 0, 1 and 2.
        builder.OpenRegion(sequence);
        builder.OpenComponent<RadzenDataGridColumn<Estados_proc>>(0);
        builder.AddAttribute(1, "Property", property);
        builder.AddAttribute(2, "Title", title);
        builder.AddAttribute(3, "Width", width);
        builder.AddAttribute(4, "Filterable", false);
        builder.AddAttribute(5, "HeaderCssClass", "rz-background-color-secondary-lighter");
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void AddTabButton(RenderTreeBuilder builder, int sequence, bool activo, int tabNumber, string texto)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "li");
        builder.AddAttribute(1, "class", "nav-item");
        builder.OpenElement(2, "button");
        builder.AddAttribute(3, "type", "button");
        // The active tab gets "nav-link active". The others get "nav-link " with a trailing space,
        // which browsers ignore.
        builder.AddAttribute(4, "class", "nav-link " + (activo ? "active" : ""));
        builder.AddAttribute(5, "id", "pestañaLiquidacion");
        builder.AddAttribute(6, "data-toggle", "pill");
        builder.AddAttribute(7, "href", "#contenidoLiquidacion");
        builder.AddAttribute(8, "role", "tab");
        builder.AddAttribute(9, "aria-controls", "contenidoLiquidacion");
        builder.AddAttribute(10, "aria-selected", "true");
        // tabNumber is captured per call, so each button switches to the tab it was built for. The
        // EventCallback re-renders the component after displayTabs returns.
        builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => displayTabs(tabNumber)));
        builder.AddContent(12, texto);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders a labelled text input whose current value comes from valor and whose change events
    /// pass the new text to asignar. Using a region lets each call reuse sequence numbers 0 to 11.
    /// </summary>
    private void AddTextField(RenderTreeBuilder builder, int sequence, string columnClass, string etiqueta, string maxLength, string inputClass, string style, string valor, Action<string> asignar)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", columnClass);
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "form-group");
        builder.AddMarkupContent(4, "<label style=\"font-size:12px\">" + etiqueta + "</label>");
        builder.OpenElement(5, "input");
        builder.AddAttribute(6, "type", "text");
        builder.AddAttribute(7, "maxlength", maxLength);
        builder.AddAttribute(8, "class", inputClass);
        // When style is null, no style attribute is emitted at all, not an empty one.
        if (style != null)
        {
            builder.AddAttribute(9, "style", style);
        }
        builder.AddAttribute(10, "value", BindConverter.FormatValue(valor));
        // valor is the binder's current value; asignar receives the converted string whenever the
        // input fires change.
        builder.AddAttribute(11, "onchange", EventCallback.Factory.CreateBinder(this, asignar, valor));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The modal is always in the DOM and is shown or hidden only through its inline display style,
    /// so its inputs keep their bindings to estadoobj while it is hidden.
    /// </summary>
    private void BuildDetalleModal(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "modal rz-secondary-lightlight");
        builder.AddAttribute(2, "id", "detalleModal");
        builder.AddAttribute(3, "tabindex", "-1");
        // For example, with mostrarModal1 true the style becomes "display: block;", and with false
        // it becomes "display: none;".
        builder.AddAttribute(4, "style", "display: " + (mostrarModal1 ? "block" : "none") + ";");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "modal-dialog modal-lg");
        builder.AddAttribute(7, "style", "border-radius: 30px; box-shadow: 0px 8px 16px rgba(12, 12, 12, 0.8);");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "modal-content");
        builder.AddAttribute(10, "style", "border-radius:30px;");

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "modal-header text-white ");
        builder.AddAttribute(13, "style", "background-color: #112366; border-radius: 30px 30px 0 0; overflow: hidden; height:40px;");
        builder.AddMarkupContent(14, "<h5 class=\"modal-title\">Configuracion Valores Adicionales</h5>");
        builder.OpenElement(15, "button");
        builder.AddAttribute(16, "type", "button");
        builder.AddAttribute(17, "class", "close");
        builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CerrarModal1));
        builder.AddMarkupContent(19, "<span>&times;</span>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "modal-body bg-light bg-gradient");
        // estadoobj starts as a new instance and is only replaced by Editar or MostrarModal1,
        // which both assign non-null objects. This check therefore skips the body only if
        // something else sets it to null.
        if (estadoobj != null)
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "row");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "col-md-4");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "d-flex align-items-center justify-content-center");
            builder.OpenElement(28, "div");
            builder.AddMarkupContent(29, "<label style=\"font-size:12px\">Id</label>");
            builder.OpenElement(30, "input");
            builder.AddAttribute(31, "type", "text");
            builder.AddAttribute(32, "class", "form-control w-50");
            // The id is shown read-only, so the user cannot change which row EditEstados targets.
            builder.AddAttribute(33, "readonly");
            builder.AddAttribute(34, "value", BindConverter.FormatValue(estadoobj.id));
            builder.AddAttribute(35, "onchange", EventCallback.Factory.CreateBinder(this, value => estadoobj.id = value, estadoobj.id));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "col-md-8");
            builder.OpenElement(38, "div");
            builder.AddMarkupContent(39, "<label style=\"font-size:12px\">Detalle Proceso</label>");
            builder.OpenElement(40, "input");
            builder.AddAttribute(41, "type", "text");
            builder.AddAttribute(42, "class", "form-control");
            builder.AddAttribute(43, "style", "font-weight: bold;");
            builder.AddAttribute(44, "value", BindConverter.FormatValue(estadoobj.nombre));
            builder.AddAttribute(45, "onchange", EventCallback.Factory.CreateBinder(this, value => estadoobj.nombre = value, estadoobj.nombre));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "row");
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "col");
            builder.AddMarkupContent(50, "<label style=\"font-size:12px\">Porcentaje Vlr Adicional</label>");
            builder.OpenElement(51, "input");
            builder.AddAttribute(52, "type", "text");
            builder.AddAttribute(53, "class", "form-control");
            builder.AddAttribute(54, "maxlength", "20");
            builder.AddAttribute(55, "value", BindConverter.FormatValue(estadoobj.porc));
            builder.AddAttribute(56, "onchange", EventCallback.Factory.CreateBinder(this, value => estadoobj.porc = value, estadoobj.porc));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        // Closes modal-body, whether or not the conditional block rendered its contents.
        builder.CloseElement();

        builder.OpenElement(57, "div");
        builder.AddAttribute(58, "class", "modal-footer");
        builder.OpenElement(59, "div");
        builder.AddAttribute(60, "class", "row");
        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "col-6");
        builder.OpenElement(63, "button");
        builder.AddAttribute(64, "type", "button");
        builder.AddAttribute(65, "Style", "font-size:12px; border-radius:15px;");
        builder.AddAttribute(66, "class", "btn btn-secondary");
        // Same handler as the header's close button. It only hides the modal, which drops the
        // edits held in the copy.
        builder.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CerrarModal1));
        builder.AddContent(68, "Cerrar");
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(69, "div");
        builder.AddAttribute(70, "class", "col-6");
        builder.OpenElement(71, "button");
        builder.AddAttribute(72, "type", "button");
        builder.AddAttribute(73, "Style", "font-size:12px; border-radius:15px;");
        builder.AddAttribute(74, "class", "btn btn-primary bg-success text-white");
        // The lambda reads estadoobj at click time, so it always sends the row currently open in
        // the modal.
        builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Actualizar(estadoobj)));
        builder.AddMarkupContent(76, "<span>Actualizar</span>");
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
        // The parameters record is loaded before the state list. If either call throws, the
        // exception leaves this method uncaught.
        await getparametros();
        estados_list = await ParametroService.Getlist();
        // data wraps the list loaded here. The grid itself is bound to estados_list.
        data = estados_list.AsQueryable();
    }
    private async Task Actualizar(Estados_proc estado)
    {
        // EditEstados returns the affected row count. Only a positive count is treated as success;
        // a refused update, such as a percentage too large to store, counts as 0.
        int rowAffected = 0;
        try
        {
            // An exception is also logged and leaves rowAffected at 0, so it ends in the same
            // alert as a refused update.
            rowAffected = await ParametroService.EditEstados(estado);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error al actualizar el estado: " + ex.Message);
        }

        if (rowAffected > 0)
        {
            // The flag is set to true, a render is queued, and then the flag is set to false
            // before the handler returns. The render that follows completion of the event sees
            // false, so the modal ends up closed after a successful update, and the grid shows
            // the states as stored.
            mostrarModal1 = true;
            // The list is fetched again instead of patched locally, so the grid shows exactly what
            // the service returns.
            estados_list = await ParametroService.Getlist();
            StateHasChanged();
            mostrarModal1 = false;
        }

        else
        {
            // On a zero count the modal stays open and the user is told.
            Console.WriteLine("Error al actualizar el infractor.");
            await DialogService.Alert("No se pudo actualizar el estado.", "Alerta", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
        }
    }
    private void Editar(Estados_proc estado)
    {
        // The modal edits a copy of the row, so the grid keeps the stored values until
        // Actualizar saves and reloads them.
        estadoobj = new Estados_proc { id = estado.id, nombre = estado.nombre, porc = estado.porc };
        // With the mode set to true, a later MostrarModal1(true) keeps this copy instead of
        // replacing it.
        esModoEditar = true;
        mostrarModal1 = true;
    }
    private async Task getparametros()
    {
        // The parameters always use the fixed id 1, the same id Editparm saves to, so the page
        // edits a single record.
        param_obj = await ParametroService.GetParametroById(1);

    }

    private void CerrarModal()
    {
        mostrarModal = false;
    }
    private void CerrarModal1()
    {
        // Only hides the modal. estadoobj keeps the edited copy until Editar or MostrarModal1
        // replaces it.
        mostrarModal1 = false;
    }
    public void displayTabs(int TabNumber)
    {
        // Any number outside 1 to 5 matches no case and leaves every flag as it was. For example,
        // displayTabs(3) sets tab3 true and tab1 false, so the grid replaces the Liquidación panel
        // on the next render.
        switch (TabNumber)
        {
            case 1:
                {
                    tab1 = true;
                    tab2 = false;
                    tab3 = false;
                    tab4 = false;
                    tab5 = false;
                    break;
                }
            case 2:
                {
                    tab1 = false;
                    tab2 = true;
                    tab3 = false;
                    tab4 = false;
                    tab5 = false;
                    break;
                }
            case 3:
                {
                    tab1 = false;
                    tab2 = false;
                    tab3 = true;
                    tab4 = false;
                    tab5 = false;
                    break;
                }
            case 4:
                {
                    tab1 = false;
                    tab2 = false;
                    tab3 = false;
                    tab4 = true;
                    tab5 = false;
                    break;
                }
            case 5:
                {
                    tab1 = false;
                    tab2 = false;
                    tab3 = false;
                    tab4 = false;
                    tab5 = true;
                    break;
                }
        }
    }
    protected async Task Editparm()
    {
        // IsValid also stores the name of the failing field in errorMessage, but the alert below
        // shows only the generic "Campos Vacios." text.
        if (IsValid(param_obj))
        {
            try
            {
                // The whole param_obj is sent for record 1, the same record getparametros loaded.
                await ParametroService.EditParametros(1, param_obj);
                await DialogService.Alert("Informacion Atualizada.", "Parametros",
                                         new AlertOptions() { OkButtonText = "Ok" });
            }
            catch (Exception ex)
            {
                // The failure is kept in errorMessage, and the user is told.
                errorMessage = "Error al agregar el Infractor: " + ex.Message;
                await DialogService.Alert("Error al guardar los parámetros: " + ex.Message, "Parametros", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
            }
        }
        else
        {
            await DialogService.Alert("Campos Vacios.", "Alerta", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
        }
    }
    public void MostrarModal(bool nkey)
    {
        // nkey becomes the edit mode, so callers choose between editing and creating.
        mostrarModal = true;
        esModoEditar = nkey; // Establece el modo de edición
    }
    public void MostrarModal1(bool nkey)
    {
        // With nkey false, estadoobj is always replaced by an empty instance. With nkey true, the
        // current copy (for example one made by Editar) is kept unless it is null.
        mostrarModal1 = true;
        esModoEditar = nkey; // Establece el modo de edición

        if (!esModoEditar || estadoobj == null)
        {
            // Si no está en modo de edición o el objeto es nulo, crea una nueva instancia
            estadoobj = new Estados_proc();
        }
    }
    /// <summary>
    /// Uses reflection over the model's public properties and checks only those whose name is in
    /// the required list and whose type is string. Listed names with no matching property are never
    /// checked.
    /// </summary>
    private bool IsValid(Models.Parametros param_obj)
    {
        var properties = param_obj.GetType().GetProperties();
        var requiredProperties = new List<string>
        {
            "cedula",
            "apellidos",
            "nombre",
            "direccion"
        };

        foreach (var property in properties)
        {
            // Both conditions must hold, so a listed property that is not a string is skipped.
            if (requiredProperties.Contains(property.Name) && property.PropertyType == typeof(string))
            {
                // For example, if nombre is "" the method sets errorMessage to "El campo 'nombre'
                // es obligatorio." and returns false at the first such field.
                var value = (string)property.GetValue(param_obj);
                if (string.IsNullOrEmpty(value))
                {
                    // Si el valor es nulo o vacío en una propiedad obligatoria, guarda un mensaje de error
                    errorMessage = "El campo '" + property.Name + "' es obligatorio.";
                    return false;
                }
            }
        }

        // Reached when every required string property that exists on the model holds a non-empty
        // value.
        return true;
    }
}
