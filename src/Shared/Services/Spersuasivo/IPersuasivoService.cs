/*
 * Contract for listing properties that can enter persuasive collection and for recording them
 * under one new transaction.
 */
using Coactivos_Predial.Models;

namespace Coactivos_Predial.Shared.Services.Spersuasivo
{
    public interface IPersuasivoService
    {
        Task<List<Persuasivos>> GetList(int opcion, string codigo, DateTime desde, DateTime hasta, int vigencia, int transaccion);
        Task<int> Procesa_Per(int opcion, string codigo, DateTime desde, DateTime hasta, int vigencia, int transaccion);
    }
}
