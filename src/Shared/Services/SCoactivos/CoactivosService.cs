/*
 * Finds persuasive notices eligible for a coercive process and opens processes for them. One SQL
 * filter, Candidatos, serves both the listing and the processing, so the rows listed under a
 * filter are the ones processed. opcion picks which of codigo, vigencia, the date range or
 * transaccion applies; the other parameters are still sent but have no effect. Processing records
 * a 'C' transaction and its processes in one database transaction.
 */
using Coactivos_Predial.Shared.Models;
using Dapper;
using Npgsql;

namespace Coactivos_Predial.Shared.Services.SCoactivos
{
    public class CoactivosService : ICoactivosService
    {
        /// <summary>
        /// Candidates: persuasivos whose property is still pending (estado 1) and has no process.
        /// opcion 0 takes all, 1 the code, 2 the tax year, 3 the persuasivo date between desde and
        /// hasta, 4 the persuasivo transaction.
        /// </summary>
        private const string Candidatos =
            @"SELECT s.id, s.codigo AS comparendo, p.fecha AS fecha_comp, p.cedula, p.nombre AS nombres,
              s.fecha AS fecha_mdto, s.valor
              FROM persuasivos s JOIN predios p ON p.codigo = s.codigo
              WHERE p.estado = 1 AND NOT EXISTS (SELECT 1 FROM procesos r WHERE r.codigo = s.codigo)
              AND (@opcion <> 1 OR s.codigo = trim(@codigo))
              AND (@opcion <> 2 OR p.vigencia = @vigencia)
              AND (@opcion <> 3 OR s.fecha BETWEEN CAST(@desde AS date) AND CAST(@hasta AS date))
              AND (@opcion <> 4 OR s.transaccion = @transaccion)";
        private readonly NpgsqlDataSource _dataSource;

        public CoactivosService(NpgsqlDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public async Task<List<Transac_Report>> GetListtran(string tipo, int opcion)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // cantidad is aliased to No to fill Transac_Report, and the newest transactions come
            // first.
            return (await con.QueryAsync<Transac_Report>(
                "SELECT transaccion, fecha, cantidad AS No FROM transacciones WHERE tipo = @tipo ORDER BY transaccion DESC",
                new { tipo })).ToList();
        }

        public async Task<List<Coactivos>> GetList(int opcion, string codigo, DateTime desde, DateTime hasta, int vigencia, int transaccion)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // A null codigo becomes an empty string; with opcion 1 only the input is trimmed, and
            // the stored code is compared as it is.
            return (await con.QueryAsync<Coactivos>(Candidatos + " ORDER BY s.id",
                new { opcion, codigo = codigo ?? "", desde, hasta, vigencia, transaccion })).ToList();
        }

        /// <summary>
        /// Opens a process (state 1) for every candidate of the same filter under one new
        /// transaction ('C'), whose number is the processes' resolution; returns that number.
        /// </summary>
        public async Task<int> Procesa_Coactivo(int opcion, string codigo, DateTime desde, DateTime hasta, int vigencia, int transaccion)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            await using var tx = await con.BeginTransactionAsync();
            // DynamicParameters lets both statements reuse the same filter values and lets nueva
            // be added to them.
            var filtro = new DynamicParameters(new { opcion, codigo = codigo ?? "", desde, hasta, vigencia, transaccion });
            // cantidad is the candidate count; when there are none it is 0, yet a transaction row
            // is still created and its number returned.
            int nueva = await con.ExecuteScalarAsync<int>(
                "INSERT INTO transacciones (tipo, fecha, cantidad) SELECT 'C', CURRENT_DATE, count(*) FROM (" + Candidatos + ") c RETURNING transaccion",
                filtro, tx);
            filtro.Add("nueva", nueva);
            // Candidatos is evaluated again inside the transaction. Once these rows exist, the NOT
            // EXISTS test drops those codes, so repeating the call processes nothing new. The
            // number becomes text for resolucion, so 57 gives '57'.
            await con.ExecuteAsync(
                @"INSERT INTO procesos (codigo, resolucion, fecha_mdto, estado, fecha_proc, valor, transaccion)
                  SELECT comparendo, CAST(@nueva AS varchar), CURRENT_DATE, 1, CURRENT_DATE, valor, @nueva FROM (" + Candidatos + ") c",
                filtro, tx);
            await tx.CommitAsync();
            return nueva;
        }
    }
}
