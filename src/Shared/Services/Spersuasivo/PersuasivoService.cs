/*
 * Lists pending properties that have no persuasivo row and records them as persuasivos under one
 * new 'P' transaction, using Dapper over the shared data source. GetList and Procesa_Per run the
 * same Candidatos filter, so the rows a page shows are the rows it later processes, as long as the
 * data is unchanged between the two calls.
 */
using Coactivos_Predial.Models;
using Dapper;
using Npgsql;

namespace Coactivos_Predial.Shared.Services.Spersuasivo
{
    public class PersuasivoService : IPersuasivoService
    {
        /// <summary>
        /// Candidates: pending properties (estado 1) with no persuasivo yet. opcion 0 takes all,
        /// 1 the code, 2 the tax year, 3 the import date between desde and hasta, 4 the import
        /// transaction.
        /// </summary>
        private const string Candidatos =
            @"SELECT p.codigo AS comparendo, p.fecha, p.cedula, p.nombre AS nombres, p.avaluo AS valor
              FROM predios p
              WHERE p.estado = 1 AND NOT EXISTS (SELECT 1 FROM persuasivos s WHERE s.codigo = p.codigo)
              AND (@opcion <> 1 OR p.codigo = trim(@codigo))
              AND (@opcion <> 2 OR p.vigencia = @vigencia)
              AND (@opcion <> 3 OR p.fecha BETWEEN CAST(@desde AS date) AND CAST(@hasta AS date))
              AND (@opcion <> 4 OR p.transaccion = @transaccion)";
        private readonly NpgsqlDataSource _dataSource;

        public PersuasivoService(NpgsqlDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public async Task<List<Persuasivos>> GetList(int opcion, string codigo, DateTime desde, DateTime hasta, int vigencia, int transaccion)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // A null code is sent as an empty string. With opcion 1, that matches only properties
            // whose code is empty.
            return (await con.QueryAsync<Persuasivos>(Candidatos + " ORDER BY p.codigo",
                new { opcion, codigo = codigo ?? "", desde, hasta, vigencia, transaccion })).ToList();
        }

        /// <summary>
        /// Records every candidate of the same filter as a persuasivo under one new transaction
        /// ('P'); returns that transaction's number.
        /// </summary>
        public async Task<int> Procesa_Per(int opcion, string codigo, DateTime desde, DateTime hasta, int vigencia, int transaccion)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            await using var tx = await con.BeginTransactionAsync();
            var filtro = new DynamicParameters(new { opcion, codigo = codigo ?? "", desde, hasta, vigencia, transaccion });
            // The candidates are counted inside the transaction insert, so cantidad records how
            // many persuasivos follow. With no candidates, a transaction with cantidad 0 is still
            // created and its number is returned.
            int nueva = await con.ExecuteScalarAsync<int>(
                "INSERT INTO transacciones (tipo, fecha, cantidad) SELECT 'P', CURRENT_DATE, count(*) FROM (" + Candidatos + ") c RETURNING transaccion",
                filtro, tx);
            filtro.Add("nueva", nueva);
            // The comparendo alias is the property code. Once these rows are inserted, those codes
            // drop out of later candidate queries through the NOT EXISTS clause.
            await con.ExecuteAsync(
                "INSERT INTO persuasivos (codigo, fecha, valor, transaccion) SELECT comparendo, CURRENT_DATE, valor, @nueva FROM (" + Candidatos + ") c",
                filtro, tx);
            // If either insert throws, the transaction is disposed without a commit, and both
            // inserts roll back together.
            await tx.CommitAsync();
            return nueva;
        }
    }
}
