/*
 * Dapper access to two small tables: parametros, read and updated by id, and estados_proc, listed
 * in id order and edited one row at a time. Each call opens its own connection from the shared
 * data source.
 */
using Coactivos_Predial.Models;
using Dapper;
using Npgsql;

namespace Coactivos_Predial.Shared.Services.SParametros
{
    public class ParametroService : IParametroService
    {
        private readonly NpgsqlDataSource _dataSource;

        public ParametroService(NpgsqlDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public async Task<Parametros> GetParametroById(int id)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // Returns null when no row has that id.
            return await con.QueryFirstOrDefaultAsync<Parametros>("SELECT * FROM parametros WHERE id = @id", new { id });
        }

        public async Task<List<Estados_proc>> Getlist()
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            return (await con.QueryAsync<Estados_proc>("SELECT * FROM estados_proc ORDER BY id")).ToList();
        }

        public async Task<int> EditEstados(Estados_proc estado)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // Only nombre and porc change; a result of 0 means there is no state with that id.
            return await con.ExecuteAsync("UPDATE estados_proc SET nombre = @nombre, porc = @porc WHERE id = @id", estado);
        }

        public async Task<int> EditParametros(int id, Parametros parametros)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // The id argument selects the row, so any id inside parametros is ignored.
            return await con.ExecuteAsync(
                @"UPDATE parametros SET nombre = @nombre, ciudad = @ciudad, dir = @dir, nit = @nit, correo = @correo,
                  tel = @tel, cobra_adicional = @cobra_adicional WHERE id = @id",
                new { id, parametros.nombre, parametros.ciudad, parametros.dir, parametros.nit, parametros.correo, parametros.tel, parametros.cobra_adicional });
        }
    }
}
