/*
 * Drives the page at /Persuasivos, which lists records through IPersuasivoService and can send the
 * same filter to processing. The filter is shared state: SelectedItem comes from capturar, pcomp
 * from the search dialog through busquedaService, tran from the first row picked in the
 * transaction modal, and desde, hasta and vig from their fields. Carga_datos and Procesar both
 * pass these six values in the same order. ShowLoading sets isLoading, and each caller clears it
 * once its own query has answered.
 */
using Coactivos_Predial.Shared.Components.ComponentServices.BusquedaService;
using Coactivos_Predial.Shared.Services.Spersuasivo;
using Coactivos_Predial.Shared.Services.SCoactivos;
using Coactivos_Predial.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Coactivos_Predial.Pages.PPersuasivos
{
    [Route("/Persuasivos")]
    public partial class Persuasivo
    {
        [Inject]
        private IPersuasivoService PersuasivoServices { get; set; }
        [Inject]
        private BusquedaService busquedaService { get; set; }
        [Inject]
        private ICoactivosService CoactivoServices { get; set; }
        /// <summary>
        /// Results of the last load. The data field wraps this list and is rebuilt after every load
        /// or failed load.
        /// </summary>
        public List<Persuasivos> Itemlist { get; set; } = new List<Persuasivos>();
        public List<Transac_Report> Tranlist { get; set; } = new List<Transac_Report>();
        /// <summary>
        /// Rows picked in the transaction modal. EnviarDatos reads only the first one.
        /// </summary>
        private IList<Transac_Report> selectedtran = new List<Transac_Report>();
        public DateTime desde;
        public DateTime hasta;
        /// <summary>
        /// Starts at 0 but is replaced by 2023 in OnInitializedAsync before first use.
        /// </summary>
        public int vig = 0;
        public int tran = 0;
        /// <summary>
        /// A single space until a search dialog returns a value, and it is sent as is if no search
        /// was done.
        /// </summary>
        public string pcomp = " ";
        private bool mostrarModal = false;
        protected bool Isvig { get; set; }
        protected bool Iscomp { get; set; }
        protected bool Isfec { get; set; }
        protected bool Istran { get; set; }
        protected int SelectedItem { get; set; }
        private IQueryable<Persuasivos> data;
        private IQueryable<Transac_Report> datat;
        private bool isLoading = false;
        [Inject]
        private DialogService DialogService { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        public bool bot = false;

        /// <summary>
        /// Sets the same flag state that capturar gives for 0, which matches SelectedItem's default
        /// of 0. Both dates are set to now.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            Isfec = true;
            Isvig = true;
            Iscomp = true;
            Istran = true;
            vig=2023;
            desde = DateTime.Now;
            hasta = DateTime.Now;
        }

        private async Task Muestra_tran()

        {
            await ShowLoading();

            // The transactions offered here are the imports' ('I').
            Tranlist = await CoactivoServices.GetListtran("I", 1);
            isLoading = false;
            datat = Tranlist.AsQueryable();
            // The modal flag is set before StateHasChanged so the cleared loading state and the
            // open modal render in one pass.
            MostrarModal();
            StateHasChanged();
        }
        private async Task EnviarDatos()
        {
            try
            {
                // A null or empty selection changes nothing, so tran keeps its old value and the
                // modal stays open.
                if (selectedtran != null && selectedtran.Any())
                {

                 
                    // Only the first selected row counts. For example, rows with transaccion 5 and
                    // 9 give tran = 5.
                    tran = selectedtran[0].transaccion;
                    mostrarModal = false;
                    StateHasChanged();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error al asignar comparendo: {ex.Message}");
            }
        }
        private async Task capturar(ChangeEventArgs e)
        {
            // The value is cast to string and parsed, so a non-numeric value throws here. A number
            // outside 0 to 4 parses but matches no branch, so the previous flags stay as they
            // were.
            SelectedItem = int.Parse((string)e.Value);
            if (SelectedItem == 0)
            {
                Isfec = true;
                Isvig = true;
                Iscomp = true;
                Istran = true;

            }
            // Each value from 1 to 4 turns exactly one flag false. For example, "3" gives Isfec
            // false and the other three true. The values are exclusive, so the order of these
            // checks does not matter.
            if (SelectedItem == 3)
            {
                Isfec = false;
                Isvig = true;
                Iscomp = true;
                Istran = true;

            }
            if (SelectedItem == 2)
            {
                Isfec = true;
                Isvig = false;
                Iscomp = true;
                Istran = true;

            }
            if (SelectedItem == 1)
            {
                Isfec = true;
                Isvig = true;
                Iscomp = false;
                Istran = true;

            }
            if (SelectedItem == 4)
            {
                Isfec = true;
                Isvig = true;
                Iscomp = true;
                Istran = false;

            }
        }



        private async Task ShowLoading()
        {
            // The flag stays set after the yield; the caller clears it once the query that follows
            // has answered, so the grid shows loading for the length of that query.
            isLoading = true;
            await Task.Yield(); // Cede control para permitir la actualización de la interfaz de usuario
        }



        private async Task Carga_datos()
        {

            try
            {
                await ShowLoading();
                // The arguments go in the same order Procesar uses for Procesa_Per.
                Itemlist = await PersuasivoServices.GetList(SelectedItem, pcomp, desde, hasta,vig,tran);
                data =Itemlist.AsQueryable();
                isLoading = false;
                


            }
            catch (Exception ex)
            {

                Console.WriteLine("Error en getresoluciones: " + ex.Message);
                // The grid is emptied and the user told, so no earlier results pass for these.
                isLoading = false;
                Itemlist = new List<Persuasivos>();
                data = Itemlist.AsQueryable();
                await DialogService.Alert("Error al consultar: " + ex.Message, "Persuasivo", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
            }
        }

        private async Task Procesar()

        {
            // Confirm yields a nullable bool, so only an explicit "Si" proceeds. "No" or closing
            // the dialog does nothing.
            var confirm = await DialogService.Confirm("Esta seguro..?", "Pasar a persuasivo", new ConfirmOptions() { OkButtonText = "Si", CancelButtonText = "No" });
            if (confirm == true)
            {

                try
                {
                    // The progress bar is shown before the awaited call so it renders while
                    // processing runs; if Procesa_Per or the alert throws, the catch resets bot.
                    bot = true;
                    StateHasChanged();
                    await PersuasivoServices.Procesa_Per(SelectedItem, pcomp, desde, hasta, vig, tran);
                    await DialogService.Alert("Archivo Procesado.", "Persuasivo", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
                    // The alert is awaited, so the progress bar stays visible until the user
                    // dismisses the success message.
                    bot = false;
                    StateHasChanged();
                }
                catch (Exception ex)
                {

                    Console.WriteLine("Error al generar acuerdo: " + ex.Message);
                    bot = false;
                    StateHasChanged();
                    await DialogService.Alert("Error al procesar: " + ex.Message, "Persuasivo", new AlertOptions() { OkButtonText = "Ok", Style = "border-radius:30px;" });
                }
            }

        }

        private async Task obtenercompare()

        {
            try
            {
                // The returned value replaces pcomp outright. If the call throws, pcomp keeps its
                // previous value.
                pcomp = busquedaService.ObtenerUltimoComparendoCapturado();
            }
            catch (Exception ex)
            {

                Console.WriteLine($"Error al asignar comparendo: {ex.Message}");
            }
        }


        private async Task ShowBusqueda()
        {

            // Awaiting the dialog means the comparendo is read only after the dialog closes, once
            // Busqueda has had its chance to store one.
            await DialogService.OpenAsync<Shared.Components.Busqueda>("Busqueda Comparendos Por Cédula",
            new Dictionary<string, object>() { }, new DialogOptions()
            { Width = "770px", Height = "500px", Style = "border-radius:30px;", Draggable = true, CssClass = "rz-secondary-lighter" });
            // Not awaited, but its body contains no await, so it finishes before this method
            // returns.
            obtenercompare();

        }

        /// <summary>
        /// Closes the modal without touching tran, unlike EnviarDatos.
        /// </summary>
        private void CerrarModal()
        {
            mostrarModal = false;
        }

        public void MostrarModal()
        {
            mostrarModal = true;
        }
    }
}
