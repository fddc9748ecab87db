/*
 * Dapper queries over one NpgsqlDataSource for a property's details, its document records and its
 * processes, all keyed by the property code. Each method opens and disposes its own connection.
 * Documents are added and deleted as database rows only; no file is touched.
 */
using Coactivos_Predial.Models;
using Dapper;
using Npgsql;

namespace Coactivos_Predial.Shared.Services
{
    public class PrediosService : IPrediosService
    {
        private readonly NpgsqlDataSource _dataSource;

        public PrediosService(NpgsqlDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        /// <summary>
        /// The property with that code, ntipo being its owner's id type; null when unknown.
        /// </summary>
        public async Task<Predios> GetMultasByComp(string codigo)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // The LEFT JOIN keeps a property whose tipo has no tipos_id row, leaving ntipo null.
            return await con.QueryFirstOrDefaultAsync<Predios>(
                @"SELECT p.codigo, t.nombre AS ntipo, p.cedula, p.nombre, p.dir, p.matricula, p.zona, p.estrato, p.area_tet,
                  p.area_con, p.avaluo, p.exento, p.municipio, p.estado
                  FROM predios p LEFT JOIN tipos_id t ON t.id = p.tipo WHERE p.codigo = @codigo", new { codigo });
        }

        public async Task<List<Documentos>> GetPdfsByComp(string codigo)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // num is computed over the filtered rows only, so it restarts at 1 for each property
            // code.
            return (await con.QueryAsync<Documentos>(
                @"SELECT row_number() OVER (ORDER BY id) AS num, id, codigo_predial, nombre, fecha, archivo
                  FROM documentos WHERE codigo_predial = @codigo ORDER BY id", new { codigo })).ToList();
        }

        public async Task<int> Add_Docs(Documentos documento)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // Returns the rows inserted, 1 on success; id comes from the table, and num and imagen
            // are not stored.
            return await con.ExecuteAsync(
                "INSERT INTO documentos (codigo_predial, nombre, fecha, archivo) VALUES (@codigo_predial, @nombre, @fecha, @archivo)",
                documento);
        }

        public int DeleteDocs(int id)
        {
            using var con = _dataSource.OpenConnection();
            // Synchronous, unlike its siblings; returns 0 when no row has that id.
            return con.Execute("DELETE FROM documentos WHERE id = @id", new { id });
        }

        /// <summary>
        /// The property's processes, nestado being the name of each one's state.
        /// </summary>
        public async Task<List<Procesos>> GetCoactivo(string codigo)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // An inner join, so a process whose estado has no estados_proc row is left out.
            return (await con.QueryAsync<Procesos>(
                @"SELECT r.id, r.resolucion, r.fecha_mdto, e.nombre AS nestado, r.fecha_proc
                  FROM procesos r JOIN estados_proc e ON e.id = r.estado WHERE r.codigo = @codigo ORDER BY r.id",
                new { codigo })).ToList();
        }
    }
}
