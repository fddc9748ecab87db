/*
 * Lists owners, finds them by document, adds and edits them, and lists the owners linked to a
 * property code.
 */
using Coactivos_Predial.Models;

namespace Coactivos_Predial.Shared.Services.SPropietarios
{
    public interface IpropietariosService
    {
        Task<List<Propietarios>> GetAll();
        Task<List<Propietarios>> GetInfractoresByCedula(string documento);
        Task<int> Add(Propietarios propietario);
        Task<int> EditInfractores(Propietarios propietario);
        Task<List<Propietarios>> PropietariosBypredial(string codigo);
    }
}
