namespace Coactivos_Predial.Shared.Services.SDatabase
{
    /// <summary>
    /// Reads the folders configured under ConnectionStrings, such as FileStorageTemplate, the
    /// documents folder.
    /// </summary>
    public class ConnectionService : IConnectionService
    {
        private readonly IConfiguration _config;

        public ConnectionService(IConfiguration config)
        {
            _config = config;
        }

        public string GetStorageString(string nombre)
        {
            return _config.GetConnectionString(nombre);
        }
    }
}
