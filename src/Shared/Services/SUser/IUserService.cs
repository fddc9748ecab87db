/*
 * User accounts: listing, lookup by id or text, password checks against BCrypt hashes, edits,
 * creation with an initial password, and password changes.
 */
using Coactivos_Predial.Models;

namespace Coactivos_Predial.Shared.Services.SUser
{
    public interface IUserService
    {
        Task<List<Usuarios>> GetAll();
        Task<Usuarios> GetUserById(int id);
        Task<List<Usuarios>> GetUserByName(string texto);
        bool ValidatePasswordHash(string clave, string hash);
        Task<int> EditUsuarios(Usuarios usuario);
        Task<int> Add(Usuarios usuario);
        Task<int> Change_key(int id, string clave);
        Task<int> Reset_key(int id);
    }
}
