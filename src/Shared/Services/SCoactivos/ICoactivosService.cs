/*
 * Contract for listing transactions and process candidates and for opening processes;
 * Transac_Report is one transaction row, with No carrying its count.
 */
using Coactivos_Predial.Shared.Models;

namespace Coactivos_Predial.Shared.Services.SCoactivos
{
    public interface ICoactivosService
    {
        Task<List<Transac_Report>> GetListtran(string tipo, int opcion);
        Task<List<Coactivos>> GetList(int opcion, string codigo, DateTime desde, DateTime hasta, int vigencia, int transaccion);
        Task<int> Procesa_Coactivo(int opcion, string codigo, DateTime desde, DateTime hasta, int vigencia, int transaccion);
    }

    public class Transac_Report
    {
        public int transaccion { get; set; }
        public DateTime fecha { get; set; }
        /// <summary>
        /// Filled from the cantidad column through an alias.
        /// </summary>
        public int No { get; set; }
    }
}
