/*
 * Handles two staging tables: importados for a property roll and recaudo_externo for external
 * payments. Callers clear a table, insert rows one at a time and read them back before processing.
 * Processing either copies the roll into predios, propietarios and predio_propietarios, or marks
 * paid the properties that payments name. Processing never empties the staging tables, so
 * DeleteAll and DeleteRec are what reset them before a new load.
 */
using Coactivos_Predial.Shared.Models;
using Dapper;
using Npgsql;

namespace Coactivos_Predial.Shared.Services.SImportados
{
    public class ImportadosService : IimportadosService
    {
        private readonly NpgsqlDataSource _dataSource;

        public ImportadosService(NpgsqlDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public void DeleteAll()
        {
            using var con = _dataSource.OpenConnection();
            con.Execute("DELETE FROM importados");
        }

        public void DeleteRec()
        {
            using var con = _dataSource.OpenConnection();
            con.Execute("DELETE FROM recaudo_externo");
        }

        /// <summary>
        /// Opens a connection per row, so a long load means one round trip per payment.
        /// </summary>
        public void Addrec(Recaudo_Externo recaudo)
        {
            using var con = _dataSource.OpenConnection();
            con.Execute(
                @"INSERT INTO recaudo_externo (comparendo, infractor, fecha, fecha_real, hora, efectivo, cheque, vlr_adicional,
                  tipo_rec, otro, cod_canal, divipo, recaudo, descrip, num_con)
                  VALUES (@comparendo, @infractor, @fecha, @fecha_real, @hora, @efectivo, @cheque, @vlr_adicional,
                  @tipo_rec, @otro, @cod_canal, @divipo, @recaudo, @descrip, @num_con)", recaudo);
        }

        public async Task<int> Add(Importados importado)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            return await con.ExecuteAsync(
                @"INSERT INTO importados (codigo, cedula, nombre, dir, tipo, avaluo, area_tet, area_con, matricula, estado,
                  municipio, exento, estrato, zona, desenglobo)
                  VALUES (@codigo, @cedula, @nombre, @dir, @tipo, @avaluo, @area_tet, @area_con, @matricula, @estado,
                  @municipio, @exento, @estrato, @zona, @desenglobo)", importado);
        }

        public async Task<List<Importados>> GetList()
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            return (await con.QueryAsync<Importados>("SELECT * FROM importados ORDER BY id")).ToList();
        }

        public async Task<List<Recaudo_Externo>> GetListRec()
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            return (await con.QueryAsync<Recaudo_Externo>("SELECT * FROM recaudo_externo ORDER BY id")).ToList();
        }

        /// <summary>
        /// Moves the staged roll into predios, propietarios and predio_propietarios under one
        /// import transaction ('I'); returns that transaction's number.
        /// </summary>
        public async Task<int> Procesa_Comp(int opcion)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            await using var tx = await con.BeginTransactionAsync();
            // count(*) counts every staged row, duplicates included, so cantidad can exceed the
            // number of properties written.
            int transaccion = await con.ExecuteScalarAsync<int>(
                "INSERT INTO transacciones (tipo, fecha, cantidad) SELECT 'I', CURRENT_DATE, count(*) FROM importados RETURNING transaccion", transaction: tx);
            // DISTINCT ON keeps one row per trimmed code, the one with the lowest id: if rows 3
            // and 9 both carry code ' 001 ', row 3 is used. PostgreSQL refuses to update the same
            // target row twice in one INSERT ... ON CONFLICT, so without this a duplicated code
            // would fail the whole import. An existing property takes every imported field, and
            // vigencia is set to the current year.
            await con.ExecuteAsync(
                @"INSERT INTO predios (codigo, tipo, cedula, nombre, dir, matricula, zona, estrato, area_tet, area_con, avaluo,
                  exento, municipio, estado, desenglobo, vigencia, fecha, transaccion)
                  SELECT DISTINCT ON (trim(codigo)) trim(codigo), tipo, trim(cedula), trim(nombre), trim(dir), matricula, zona,
                  estrato, area_tet, area_con, avaluo, exento, municipio, estado, desenglobo,
                  extract(year FROM CURRENT_DATE), CURRENT_DATE, @transaccion
                  FROM importados ORDER BY trim(codigo), id
                  ON CONFLICT (codigo) DO UPDATE SET tipo = EXCLUDED.tipo, cedula = EXCLUDED.cedula, nombre = EXCLUDED.nombre,
                  dir = EXCLUDED.dir, matricula = EXCLUDED.matricula, zona = EXCLUDED.zona, estrato = EXCLUDED.estrato,
                  area_tet = EXCLUDED.area_tet, area_con = EXCLUDED.area_con, avaluo = EXCLUDED.avaluo, exento = EXCLUDED.exento,
                  municipio = EXCLUDED.municipio, estado = EXCLUDED.estado, desenglobo = EXCLUDED.desenglobo,
                  vigencia = EXCLUDED.vigencia, fecha = EXCLUDED.fecha, transaccion = EXCLUDED.transaccion",
                new { transaccion }, tx);
            // The same one-row-per-key rule, applied to the trimmed cedula; an existing owner
            // keeps tel and correo and takes only the new type and name.
            await con.ExecuteAsync(
                @"INSERT INTO propietarios (documento, tipo_id, nombre)
                  SELECT DISTINCT ON (trim(cedula)) trim(cedula), tipo, trim(nombre) FROM importados ORDER BY trim(cedula), id
                  ON CONFLICT (documento) DO UPDATE SET tipo_id = EXCLUDED.tipo_id, nombre = EXCLUDED.nombre", transaction: tx);
            // ON CONFLICT DO NOTHING skips links already present, so importing the same roll twice
            // adds none.
            await con.ExecuteAsync(
                @"INSERT INTO predio_propietarios (codigo, documento)
                  SELECT DISTINCT trim(codigo), trim(cedula) FROM importados ON CONFLICT DO NOTHING", transaction: tx);
            // Committed only after all four statements succeed; an exception disposes the
            // transaction uncommitted, which rolls everything back, the transaction row included.
            await tx.CommitAsync();
            return transaccion;
        }

        /// <summary>
        /// Marks paid (estado 2) every property whose code is a staged payment's comparendo.
        /// </summary>
        public async Task<int> Procesa_Rec(int opcion)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // Exact match with no trimming, and no transaction row is written. The count includes
            // properties already at 2, and leaving 1 takes a property out of the process
            // candidates.
            return await con.ExecuteAsync("UPDATE predios SET estado = 2 WHERE codigo IN (SELECT comparendo FROM recaudo_externo)");
        }
    }
}
