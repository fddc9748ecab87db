/*
 * Stages imported roll and payment rows, lists and clears them, and applies them to the property
 * and owner tables.
 */
using Coactivos_Predial.Shared.Models;

namespace Coactivos_Predial.Shared.Services.SImportados
{
    public interface IimportadosService
    {
        void DeleteAll();
        void DeleteRec();
        void Addrec(Recaudo_Externo recaudo);
        Task<int> Add(Importados importado);
        Task<List<Importados>> GetList();
        Task<List<Recaudo_Externo>> GetListRec();
        Task<int> Procesa_Comp(int opcion);
        Task<int> Procesa_Rec(int opcion);
    }
}
