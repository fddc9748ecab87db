/*
 * Configures and starts the web host: Razor Pages for sign-in, and interactive server components
 * behind cookie authentication for the rest, plus the database services. Before serving, it
 * applies the schema script through the registered NpgsqlDataSource. It then sets up middleware
 * and endpoints, including a file download route read from the configured storage folder.
 */
using Coactivos_Predial;
using Coactivos_Predial.Data;
using Coactivos_Predial.Shared.Services;
using Coactivos_Predial.Shared.Services.SDatabase;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.FileProviders;
using Npgsql;

var builder = WebApplication.CreateBuilder(args);
// Radzen's theme and script come from the package, also when run from the build output.
builder.WebHost.UseStaticWebAssets();

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddRazorPages();
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
    .AddCookie(opciones => opciones.LoginPath = "/PLogin/IniciarSesion");
builder.Services.AddAuthorization();
builder.Services.AddCascadingAuthenticationState();
builder.Services.AddHttpContextAccessor();
builder.Services.AddRadzenComponents();
builder.Services.AddScoped(sp => new HttpClient());
Servicios.Registrar(builder.Services, builder.Configuration.GetConnectionString("Coactivos"));

var app = builder.Build();

// Runs before app.Run, so a failing script stops startup; GetRequiredService throws unless
// Servicios.Registrar registered a data source.
Esquema.Aplicar(app.Services.GetRequiredService<NpgsqlDataSource>());

app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, "node_modules", "bootstrap", "dist")),
    RequestPath = "/lib/bootstrap"
});
app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();

app.MapStaticAssets();
app.MapRazorPages();
app.MapGet("/", () => Results.Redirect("/Consultapage"));
// The documents that Consulta downloads through its HttpClient, which carries no sign-in cookie.
app.MapGet("api/archivos/{fileName}", (string fileName, IConnectionService conexion) =>
{
    string ruta = Path.GetFullPath(Path.Combine(conexion.GetStorageString("FileStorageTemplate"), fileName));
    return File.Exists(ruta) ? Results.File(ruta, "application/octet-stream", fileName) : Results.NotFound();
});
// Only the components require a signed-in user; the Razor pages, including sign-in, stay reachable
// without one.
app.MapRazorComponents<App>().AddInteractiveServerRenderMode().RequireAuthorization();

app.Run();

public partial class Program { }
