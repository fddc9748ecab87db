using System.Security.Claims;
using Bunit;
using Coactivos_Predial.Data;
using Coactivos_Predial.Shared.Services;
using Dapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Npgsql;
using Radzen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Coactivos_Predial.Tests
{
    /// <summary>
    /// The tests' own PostgreSQL database (coactivos_test, beside the app's) and documents folder,
    /// and a bUnit context with the services that Program.cs registers.
    /// </summary>
    public static class Entorno
    {
        public const string Conexion = "Host=127.0.0.1;Port=5432;Database=coactivos_test;Username=postgres;Password=postgres";
        public static readonly string Carpeta = Path.Combine(Path.GetTempPath(), "coactivos_test_documentos");
        public static readonly NpgsqlDataSource Datos;

        static Entorno()
        {
            using (var con = new NpgsqlConnection(Conexion.Replace("coactivos_test", "postgres")))
            {
                if (con.ExecuteScalar("SELECT 1 FROM pg_database WHERE datname = 'coactivos_test'") == null)
                {
                    con.Execute("CREATE DATABASE coactivos_test");
                }
            }
            Datos = NpgsqlDataSource.Create(Conexion);
            // Read by Program.cs when a test starts the whole app.
            Environment.SetEnvironmentVariable("ConnectionStrings__Coactivos", Conexion);
            Environment.SetEnvironmentVariable("ConnectionStrings__FileStorageTemplate", Carpeta);
        }

        /// <summary>Empties every table and the documents folder, then seeds again.</summary>
        public static void Limpiar()
        {
            Esquema.Aplicar(Datos);
            Datos.CreateCommand(@"TRUNCATE usuarios, propietarios, parametros, estados_proc, importados, recaudo_externo,
                transacciones, predios, predio_propietarios, documentos, persuasivos, procesos RESTART IDENTITY").ExecuteNonQuery();
            Esquema.Aplicar(Datos);
            if (Directory.Exists(Carpeta))
            {
                Directory.Delete(Carpeta, true);
            }
        }

        public static T Uno<T>(string sql, object parametros = null)
        {
            using var con = Datos.OpenConnection();
            return con.QueryFirstOrDefault<T>(sql, parametros);
        }

        public static void Ejecutar(string sql, object parametros = null)
        {
            using var con = Datos.OpenConnection();
            con.Execute(sql, parametros);
        }

        /// <summary>Clicks the button with that text and waits for its handler to finish.</summary>
        public static Task Clic<T>(this IRenderedComponent<T> cut, string texto) where T : Microsoft.AspNetCore.Components.IComponent
        {
            return cut.InvokeAsync(() => cut.FindAll("button").First(b => b.TextContent.Trim().EndsWith(texto)).ClickAsync(new()));
        }

        /// <summary>Clicks the element matched by the selector and waits for its handler to finish.</summary>
        public static Task ClicEn<T>(this IRenderedComponent<T> cut, string selector) where T : Microsoft.AspNetCore.Components.IComponent
        {
            return cut.InvokeAsync(() => cut.Find(selector).ClickAsync(new()));
        }

        /// <summary>Types a value into the element matched by the selector, as its change event.</summary>
        public static Task Escribir<T>(this IRenderedComponent<T> cut, string selector, object valor) where T : Microsoft.AspNetCore.Components.IComponent
        {
            return cut.InvokeAsync(() => cut.Find(selector).ChangeAsync(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = valor }));
        }

        public static List<string> Alertas(BunitContext ctx)
        {
            return ((Dialogo)ctx.Services.GetRequiredService<DialogService>()).Alertas;
        }

        /// <summary>A signed-in user with that role ("2" administrator) and UserId.</summary>
        public static BunitContext Contexto(string login = "admin", string rol = "2", int id = 1)
        {
            Limpiar();
            var ctx = new BunitContext();
            ctx.JSInterop.Mode = JSRuntimeMode.Loose;
            ctx.Services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string> { ["ConnectionStrings:FileStorageTemplate"] = Carpeta })
                .Build());
            ctx.Services.AddRadzenComponents();
            ctx.Services.AddScoped<DialogService, Dialogo>();
            ctx.Services.AddScoped(sp => new HttpClient());
            Servicios.Registrar(ctx.Services, Conexion);
            var auth = ctx.AddAuthorization();
            auth.SetAuthorized(login);
            auth.SetRoles(rol);
            auth.SetClaims(new Claim("UserId", id.ToString()));
            return ctx;
        }
    }

    /// <summary>
    /// Radzen's DialogService as a user answers it: every confirmation "Si", every alert read;
    /// the alerts' texts are kept.
    /// </summary>
    public class Dialogo : DialogService
    {
        public List<string> Alertas { get; } = new List<string>();

        public Dialogo(Microsoft.AspNetCore.Components.NavigationManager navegacion, IJSRuntime js) : base(navegacion, js)
        {
        }

        public override Task<bool?> Confirm(string message = "Confirm?", string title = "Confirm", ConfirmOptions options = null)
        {
            return Task.FromResult<bool?>(true);
        }

        public override Task<bool?> Alert(string message = "", string title = "Message", AlertOptions options = null)
        {
            Alertas.Add(message);
            return Task.FromResult<bool?>(true);
        }
    }
}
