/*
 * Registers the application's services in a dependency-injection container. One NpgsqlDataSource
 * is built from the given connection string and registered as a singleton, and PersuasivoService
 * receives it through its constructor. Two other services are singletons, and the rest are scoped.
 */
using Coactivos_Predial.Shared.Components.ComponentServices.BusquedaService;
using Coactivos_Predial.Shared.Services.FileHandler;
using Coactivos_Predial.Shared.Services.SCoactivos;
using Coactivos_Predial.Shared.Services.SDatabase;
using Coactivos_Predial.Shared.Services.SImportados;
using Coactivos_Predial.Shared.Services.SParametros;
using Coactivos_Predial.Shared.Services.Spersuasivo;
using Coactivos_Predial.Shared.Services.SPropietarios;
using Coactivos_Predial.Shared.Services.SUser;
using Npgsql;

namespace Coactivos_Predial.Shared.Services
{
    /// <summary>
    /// Registers the services that the pages inject, over the PostgreSQL database of that
    /// connection string.
    /// </summary>
    public static class Servicios
    {
        public static void Registrar(IServiceCollection services, string conexion)
        {
            // The data source is created once here, so every connection opened through it comes
            // from the same pool.
            services.AddSingleton(NpgsqlDataSource.Create(conexion));
            services.AddSingleton<IConnectionService, ConnectionService>();
            services.AddSingleton<IArchivoService, ArchivoService>();
            // Scoped registrations get one instance per scope. The two singletons above are shared
            // by every scope.
            services.AddScoped<BusquedaService>();
            services.AddScoped<IUserService, UserService>();
            services.AddScoped<IpropietariosService, PropietariosService>();
            services.AddScoped<IParametroService, ParametroService>();
            services.AddScoped<IimportadosService, ImportadosService>();
            services.AddScoped<IPrediosService, PrediosService>();
            services.AddScoped<IPersuasivoService, PersuasivoService>();
            services.AddScoped<ICoactivosService, CoactivosService>();
        }
    }
}
