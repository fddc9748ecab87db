/*
 * Owner queries over propietarios that share one SELECT joining the id type's name into ntipo;
 * each method appends its own WHERE, JOIN or ORDER BY. Owners are tied to properties through
 * predio_propietarios by document number, not by id.
 */
using Coactivos_Predial.Models;
using Dapper;
using Npgsql;

namespace Coactivos_Predial.Shared.Services.SPropietarios
{
    public class PropietariosService : IpropietariosService
    {
        /// <summary>
        /// Ends in a space so appended clauses stay separate words; the LEFT JOIN keeps owners with
        /// no matching type.
        /// </summary>
        private const string Consulta =
            @"SELECT p.id, p.tipo_id, t.nombre AS ntipo, p.documento, p.nombre, p.tel, p.correo
              FROM propietarios p LEFT JOIN tipos_id t ON t.id = p.tipo_id ";
        private readonly NpgsqlDataSource _dataSource;

        public PropietariosService(NpgsqlDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public async Task<List<Propietarios>> GetAll()
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            return (await con.QueryAsync<Propietarios>(Consulta + "ORDER BY p.id")).ToList();
        }

        public async Task<List<Propietarios>> GetInfractoresByCedula(string documento)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // Only the input is trimmed; stored documents are compared as they are.
            return (await con.QueryAsync<Propietarios>(Consulta + "WHERE p.documento = trim(@documento)", new { documento })).ToList();
        }

        public async Task<int> Add(Propietarios propietario)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            return await con.ExecuteAsync(
                "INSERT INTO propietarios (documento, tipo_id, nombre, tel, correo) VALUES (@documento, @tipo_id, @nombre, @tel, @correo)",
                propietario);
        }

        public async Task<int> EditInfractores(Propietarios propietario)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // documento is rewritten as well; PropietariosBypredial joins links on documento, so
            // the owner appears only under links holding the current number.
            return await con.ExecuteAsync(
                "UPDATE propietarios SET documento = @documento, tipo_id = @tipo_id, nombre = @nombre, tel = @tel, correo = @correo WHERE id = @id",
                propietario);
        }

        public async Task<List<Propietarios>> PropietariosBypredial(string codigo)
        {
            await using var con = await _dataSource.OpenConnectionAsync();
            // An inner JOIN on the document, so an owner appears once per link row for that code.
            return (await con.QueryAsync<Propietarios>(
                Consulta + "JOIN predio_propietarios pp ON pp.documento = p.documento WHERE pp.codigo = @codigo ORDER BY p.id",
                new { codigo })).ToList();
        }
    }
}
