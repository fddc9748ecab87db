namespace Coactivos_Predial.Shared.Components.ComponentServices.BusquedaService
{
    /// <summary>
    /// Keeps the property code picked in the Busqueda dialog for the page that opened it.
    /// </summary>
    public class BusquedaService
    {
        private string ultimoComparendo;

        public void CapturarComparendo(string codigo)
        {
            ultimoComparendo = codigo;
        }

        public string ObtenerUltimoComparendoCapturado()
        {
            return ultimoComparendo;
        }
    }
}
