/*
 * Reads a property, its documents and its processes, and adds or deletes document rows by property
 * code or id.
 */
using Coactivos_Predial.Models;

namespace Coactivos_Predial.Shared.Services
{
    public interface IPrediosService
    {
        Task<Predios> GetMultasByComp(string codigo);
        Task<List<Documentos>> GetPdfsByComp(string codigo);
        Task<int> Add_Docs(Documentos documento);
        int DeleteDocs(int id);
        Task<List<Procesos>> GetCoactivo(string codigo);
    }
}
