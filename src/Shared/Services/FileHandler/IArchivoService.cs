/*
 * Lists stored file names that start with a given prefix.
 */
using Coactivos_Predial.Models;

namespace Coactivos_Predial.Shared.Services.FileHandler
{
    public interface IArchivoService
    {
        Task<List<Archivo>> GetFiles(string nombre);
    }
}
