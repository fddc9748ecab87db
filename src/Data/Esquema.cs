using Npgsql;

namespace Coactivos_Predial.Data
{
    /// <summary>
    /// Applies Data/schema.sql, shipped beside the app, so that an empty database becomes usable.
    /// </summary>
    public static class Esquema
    {
        public static void Aplicar(NpgsqlDataSource dataSource)
        {
            string sql = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "schema.sql"));
            using var cmd = dataSource.CreateCommand(sql);
            cmd.ExecuteNonQuery();
        }
    }
}
