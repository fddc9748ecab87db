/*
 * Reads and edits the parameters row and the process states with their percentages.
 */
using Coactivos_Predial.Models;

namespace Coactivos_Predial.Shared.Services.SParametros
{
    public interface IParametroService
    {
        Task<Parametros> GetParametroById(int id);
        Task<List<Estados_proc>> Getlist();
        Task<int> EditEstados(Estados_proc estado);
        Task<int> EditParametros(int id, Parametros parametros);
    }
}
