/*
 * Stores user accounts in usuarios and keeps their passwords as BCrypt hashes. New accounts and
 * resets get ClaveInicial hashed, Change_key hashes whatever it is given, and sign-in calls
 * ValidatePasswordHash with the stored hash. The plain text is never written. EditUsuarios leaves
 * the password alone, so within this service passwords change only through Add, Change_key and
 * Reset_key.
 */
using Coactivos_Predial.Models;
using Dapper;
using Npgsql;

namespace Coactivos_Predial.Shared.Services.SUser
{
    public class UserService : IUserService
    {
        // The password of a new user and of a reset, as the users page's hidden field says.
        private const string ClaveInicial = "123";
        private readonly NpgsqlDataSource _dataSource;

        public UserService(NpgsqlDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public async Task<List<Usuarios>> GetAll()
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // SELECT * returns clave, the hash, with every row.
            return (await con.QueryAsync<Usuarios>("SELECT * FROM usuarios ORDER BY id")).ToList();
        }

        public async Task<Usuarios> GetUserById(int id)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            return await con.QueryFirstOrDefaultAsync<Usuarios>("SELECT * FROM usuarios WHERE id = @id", new { id });
        }

        public async Task<List<Usuarios>> GetUserByName(string texto)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // A case-insensitive substring match on login or name; an empty or null texto matches
            // every user, and % or _ in it act as wildcards.
            return (await con.QueryAsync<Usuarios>(
                "SELECT * FROM usuarios WHERE login ILIKE '%' || @texto || '%' OR nombre ILIKE '%' || @texto || '%' ORDER BY id",
                new { texto = texto ?? "" })).ToList();
        }

        public bool ValidatePasswordHash(string clave, string hash)
        {
            // The salt and cost are read from the stored hash, so no separate salt is kept.
            return BCrypt.Net.BCrypt.Verify(clave, hash);
        }

        public async Task<int> EditUsuarios(Usuarios usuario)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // clave and usuario_creo are not updated.
            return await con.ExecuteAsync(
                @"UPDATE usuarios SET login = @login, nombre = @nombre, dir = @dir, tel = @tel, correo = @correo,
                  nivel = @nivel, municipio = @municipio, mun = @mun, habilitado = @habilitado WHERE id = @id", usuario);
        }

        public async Task<int> Add(Usuarios usuario)
        {
            // Overwrites any clave on the caller's object with a fresh hash of the initial
            // password.
            usuario.clave = BCrypt.Net.BCrypt.HashPassword(ClaveInicial);
            await using var con = await _dataSource.OpenConnectionAsync();
            return await con.ExecuteAsync(
                @"INSERT INTO usuarios (login, nombre, dir, tel, correo, nivel, municipio, mun, habilitado, clave, usuario_creo)
                  VALUES (@login, @nombre, @dir, @tel, @correo, @nivel, @municipio, @mun, @habilitado, @clave, @usuario_creo)", usuario);
        }

        public async Task<int> Change_key(int id, string clave)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // A new salt is used on each call, so the same password gives a different stored hash
            // every time.
            return await con.ExecuteAsync("UPDATE usuarios SET clave = @hash WHERE id = @id",
                new { id, hash = BCrypt.Net.BCrypt.HashPassword(clave) });
        }

        public Task<int> Reset_key(int id)
        {
            return Change_key(id, ClaveInicial);
        }
    }
}
