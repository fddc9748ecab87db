using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Coactivos_Predial.Models;
using Coactivos_Predial.Shared.Services.SUser;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Routing;
using Microsoft.EntityFrameworkCore;
using Microsoft.JSInterop.Implementation;
using Microsoft.AspNetCore.Components.Authorization;
using Npgsql;
using NpgsqlTypes;
using Radzen;
using Coactivos_Predial.Shared.Services;
using System.Security.Claims;
using Dapper;
using System.Net.Mail;
using Microsoft.AspNetCore.Components;


namespace Coactivos_Predial.Pages.PUsers
{
    public partial class PUsuarios : ComponentBase
    {
        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject]
        private IUserService? UsuariosServices { get; set; }
        [Inject]
        private DialogService DialogService { get; set; }

        [Inject]
        private NavigationManager? NavigationManager { get; set; }
        Usuarios userobj = new();
        private string requiredRole = "2";
        List<Usuarios>? user_obj { get; set; }
        private bool mostrarModal = false;
        private bool mostrarClave = false;
        private string? buscarnit { get; set; }
        private string? nkey1 { get; set; }
        private string? nkey2 { get; set; }
        private string? nkey { get; set; }
        private bool esModoEditar = false;

        IQueryable<Usuarios>? data;

        bool isLoading;
        private int Rmun;
        private bool userHasAccess = false; // Inicializa a false


        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Suponiendo que se ha cargado la autenticación.
                var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
                var user = authState.User;
                if (user.Identity?.IsAuthenticated == true)
                {
                    // requiredRole "2" matches the "Administrador" option value of the nivel select.
                    userHasAccess = user.Claims.Any(c => c.Type == ClaimTypes.Role && c.Value == requiredRole);
                }
                await ShowLoading();
                user_obj = await GetAll();
                isLoading = false;
            }
            catch (PostgresException ex)
            {
                Console.WriteLine($"Error de PostgreSQL en OnInitializedAsync: {ex.Message}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error en OnInitializedAsync: {ex.Message}");
                throw;
            }
        }

        async Task<List<Usuarios>> GetAll()
        {
            var usuarios = new List<Usuarios>();

            try
            {
                // Obtén el estado de autenticación y el usuario actual
                var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
                var user = authState.User;

                if (user.Identity?.IsAuthenticated == true)
                {
                    // userHasAccess is recomputed on every load, and every mutating handler below
                    // returns early while it is false, so the markup hiding buttons is not the
                    // only gate.
                    userHasAccess = user.Claims.Any(c => c.Type == ClaimTypes.Role && c.Value == requiredRole);

                    if (userHasAccess)
                    {
                        // Si el usuario tiene acceso, obtenemos todos los usuarios
                        usuarios = await UsuariosServices.GetAll();
                        if (usuarios != null && usuarios.Any())
                        {
                            // Si hay usuarios, los devolvemos todos; la grilla los pagina
                            return usuarios;
                        }
                    }
                    else
                    {
                        // Si el usuario no tiene acceso, obtenemos solo los datos del usuario actual
                        var userId = user.FindFirst("UserId")?.Value; // Asumiendo que tienes el ID del usuario en un claim

                        // A missing or non-numeric "UserId" claim yields an empty list rather than
                        // an error, so a non-administrator with a malformed claim sees an empty
                        // grid.
                        if (userId != null && int.TryParse(userId, out int id))
                        {
                            Console.WriteLine($"userId: {id}"); // Para confirmar que el valor de userId es correcto

                            var dataResult = await UsuariosServices.GetUserById(id);
                            if (dataResult != null)
                            {
                                Console.WriteLine($"Usuario encontrado: {dataResult.nombre}");
                                // Retornamos una lista con sólo el usuario actual
                                return new List<Usuarios> { dataResult };
                            }
                            else
                            {
                                Console.WriteLine($"No se encontró ningún usuario con ID: {id}");
                            }
                        }
                        else
                        {
                            Console.WriteLine("No se pudo obtener el ID de usuario del claim.");
                        }
                    }
                }
                else
                {
                    Console.WriteLine("El usuario no está autenticado.");
                }
            }
            catch (PostgresException ex)
            {
                // Manejo específico de excepciones de PostgreSQL
                Console.WriteLine($"Error de PostgreSQL: {ex.Message}");
            }
            catch (Exception ex)
            {
                // Manejo general de excepciones
                Console.WriteLine($"Error: {ex.Message}");
                // Only PostgresException is swallowed here; any other exception is logged and
                // rethrown to OnInitializedAsync, which logs and rethrows it again.
                throw;
            }

            // En caso de que el usuario no esté autenticado o no tenga acceso, retornamos una lista vacía
            return new List<Usuarios>();
        }


        async Task capturar(Microsoft.AspNetCore.Components.ChangeEventArgs e)
        {
            // The select only offers "1" and "2"; any other value leaves mun and municipio
            // unchanged, and a non-numeric value makes int.Parse throw.
            Rmun = int.Parse((string)e.Value);
            Console.WriteLine($" Rnum :{Rmun}");
            if (Rmun == 1) { userobj.mun = "Predial_Wellemex"; userobj.municipio = 1; }
            if (Rmun == 2) { userobj.mun = "Predial_Pto_raltenor"; userobj.municipio = 2; }
        }
        private async Task ShowLoading()
        {
            isLoading = true;
            // Yielding lets the renderer run once with isLoading true; the caller clears it once
            // the data load that follows has finished.
            await Task.Yield(); // Asegura que isLoading se actualice antes de cargar datos
        }

        async Task Valida_key()
        {
            if (!string.IsNullOrEmpty(nkey))
            {
                // Only warns on blur; Cambiar_Key repeats the same check, so a wrong password
                // typed here is still rejected on submit.
                var verificapass = UsuariosServices.ValidatePasswordHash(nkey, userobj.clave);

                if (verificapass == false)
                {
                    await DialogService.Alert("Clave Incorrecta,", "Alerta", new AlertOptions { OkButtonText = "Ok", Style = "border-radius:30px;" });
                }
            }
        }
        async Task findbynombre()
        {
            // The search returns every match; the filter below narrows it to the current user's
            // own id when the caller is not an administrator.
            List<Usuarios> dataResult = await UsuariosServices.GetUserByName(buscarnit);

            if (!userHasAccess && dataResult != null)
            {
                // Sin rol de administrador sólo se muestra el registro del usuario actual
                var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
                var userId = authState.User.FindFirst("UserId")?.Value;
                // The claim is compared as a string against id.ToString(), so "07" would not match
                // id 7; a null claim empties the result.
                dataResult = dataResult.Where(u => userId != null && u.id.ToString() == userId).ToList();
            }

            if (dataResult != null && dataResult.Count > 0)
            {
                user_obj = dataResult;
            }
            else
            {
                user_obj = new List<Usuarios>();
                Console.WriteLine("No se encontraron resultados.");
            }
        }

        private void EditarUsuarios(Usuarios usuarios)
        {
            if (!userHasAccess)
            {
                return;
            }
            // userobj is a copy of the grid row, so the grid keeps the stored values until
            // Actualizar saves and reloads them, and closing without saving changes nothing.
            userobj = new Usuarios { id = usuarios.id, login = usuarios.login, nombre = usuarios.nombre, dir = usuarios.dir, tel = usuarios.tel, correo = usuarios.correo,
                nivel = usuarios.nivel, municipio = usuarios.municipio, mun = usuarios.mun, habilitado = usuarios.habilitado, clave = usuarios.clave, usuario_creo = usuarios.usuario_creo };
            Rmun = userobj.municipio;
            esModoEditar = true;
            mostrarModal = true;

        }
        private void Cambia_key()
        {
            if (esModoEditar)
            {

                // The password dialog opens only in edit mode; for a new user there is no stored
                // hash to check against.
                mostrarClave = true;
            }
        }
        async Task Actualizar(Usuarios usuarios)
        {
            if (!userHasAccess)
            {
                return;
            }

            // The argument is ignored; the bound userobj is what gets saved, and both are the same
            // object when called from the modal.
            int result = 0;
            try
            {
                result = await UsuariosServices.EditUsuarios(userobj);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error al actualizar el usuario: " + ex.Message);
            }
            if (result > 0)
            {
                // mostrarModal is set true then false in the same call, so only the false value
                // reaches the next render and the modal closes; the grid reloads the saved row.
                mostrarModal = true;
                user_obj = await GetAll();
                StateHasChanged(); // Refresca la página
                mostrarModal = false;
            }
            else
            {
                Console.WriteLine("Error al actualizar el infractor.");
                await DialogService.Alert("No se pudo actualizar el usuario.", "Alerta", new AlertOptions { OkButtonText = "Ok", Style = "border-radius:30px;" });
            }
        }
        async Task Agregar()
        {
            if (!userHasAccess)
            {
                return;
            }
             
            // A refused insert, such as a login already taken, or a count of 0 is told to the
            // user and leaves the modal open; on success the grid reloads with the new user.
            var result = 0;
            try
            {
                result = await UsuariosServices.Add(userobj);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error al agregar el usuario: " + ex.Message);
            }

            if (result > 0)
            {
                mostrarModal = false;
                user_obj = await GetAll();
            }
            else
            {
                await DialogService.Alert("No se pudo agregar el usuario.", "Alerta", new AlertOptions { OkButtonText = "Ok", Style = "border-radius:30px;" });
            }
        }

        async Task Cambiar_Key()
        {
            if (esModoEditar)
            {
                if (string.IsNullOrEmpty(nkey))
                {
                    await DialogService.Alert("Digite La Clave,", "Alerta", new AlertOptions { OkButtonText = "Ok", Style = "border-radius:30px;" });
                    return;
                }

                // Requires the current password before changing it, and checks it against the hash
                // held in userobj.clave as loaded with the row.
                var verificapass = UsuariosServices.ValidatePasswordHash(nkey, userobj.clave);

                if (verificapass == false)
                {
                    await DialogService.Alert("Clave Incorrecta,", "Alerta", new AlertOptions { OkButtonText = "Ok", Style = "border-radius:30px;" });
                    return;
                }
                // An empty new password is refused before the two boxes are compared.
                if (string.IsNullOrEmpty(nkey1))
                {
                    await DialogService.Alert("Digite La Nueva Clave,", "Alerta", new AlertOptions { OkButtonText = "Ok", Style = "border-radius:30px;" });
                    return;
                }
                if (nkey1 != nkey2)
                {
                    await DialogService.Alert("Las Contraseñas No Concuerdan,", "Alerta",
                    new AlertOptions { OkButtonText = "Ok", Style = "border-radius:30px;" });
                    return;

                }
                var result = await UsuariosServices.Change_key(userobj.id, nkey1);
                if (result <= 0)
                {
                    await DialogService.Alert("No se pudo cambiar la contraseña,", "Alerta", new AlertOptions { OkButtonText = "Ok", Style = "border-radius:30px;" });
                    return;
                }
                await DialogService.Alert("Contraseña Cambiada,", "Alerta", new AlertOptions { OkButtonText = "Ok", Style = "border-radius:30px;" });
                mostrarClave = false;
            }

        }
        async Task Resetear()
        {
            // Resetting needs both an open edit and the administrator role, unlike Cambiar_Key
            // which needs only edit mode.
            if (esModoEditar && userHasAccess)
            {
                var confirmResult = await DialogService.Confirm("Esta seguro..?", "Resetear Clave Usuario", new ConfirmOptions { OkButtonText = "Si", CancelButtonText = "No" });

                if (confirmResult == true)
                {
                    await UsuariosServices.Reset_key(userobj.id);
                    mostrarModal = false;
                }
            }
        }



        public void MostrarModal(bool nkey)
        {
            mostrarModal = true; // Hace visible el modal cambiando CSS dinámicamente
            esModoEditar = nkey;
            // A new record starts as nivel 1 (Standard) and enabled; in edit mode the row chosen
            // in EditarUsuarios is kept.
            if (!esModoEditar || userobj == null)
            {
                userobj = new Usuarios();
                userobj.nivel = 1;
                userobj.habilitado = true;
            }


        }
        // Método para ocultar el modal.
        private void CerrarModalx()
        {
            mostrarClave = false; // Oculta el modal cambiando CSS dinámicamente
        }
        private void CerrarModal()
        {
            mostrarModal = false; // Oculta el modal cambiando CSS dinámicamente
        }

    }
}
