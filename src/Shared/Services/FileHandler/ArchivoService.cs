/*
 * Lists the documents in the folder configured as FileStorageTemplate whose names begin with a
 * given prefix.
 */
using Coactivos_Predial.Models;
using Coactivos_Predial.Shared.Services.SDatabase;

namespace Coactivos_Predial.Shared.Services.FileHandler
{
    public class ArchivoService : IArchivoService
    {
        private readonly IConnectionService _connectionService;

        public ArchivoService(IConnectionService connectionService)
        {
            _connectionService = connectionService;
        }

        /// <summary>
        /// The files of the storage folder whose names start with nombre.
        /// </summary>
        public Task<List<Archivo>> GetFiles(string nombre)
        {
            var carpeta = new DirectoryInfo(_connectionService.GetStorageString("FileStorageTemplate"));
            // A missing folder yields an empty list; only top-level files are read, the prefix
            // test is case-sensitive, and an empty prefix matches every file.
            var archivos = carpeta.Exists
                ? carpeta.GetFiles().Where(f => f.Name.StartsWith(nombre, StringComparison.Ordinal)).Select(f => new Archivo { Name = f.Name }).ToList()
                : new List<Archivo>();
            // The work is synchronous, so the task is already complete when returned.
            return Task.FromResult(archivos);
        }
    }
}
