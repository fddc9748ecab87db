/*
 * Plain row classes that Dapper fills by matching column names and SQL aliases to property names,
 * which is why the lower-case names mirror the tables rather than C# style. The services under
 * Shared/Services read and write them. A query's aliases supply fields such as ntipo, nestado and
 * num, which exist on no table, and properties a query leaves out keep their defaults.
 */
namespace Coactivos_Predial.Models
{
    public class Usuarios
    {
        public int id { get; set; }
        public string login { get; set; }
        public string nombre { get; set; }
        public string dir { get; set; }
        public string tel { get; set; }
        public string correo { get; set; }
        public int nivel { get; set; }
        public int municipio { get; set; }
        /// <summary>
        /// Copied to MunicipioSingleton on each successful sign-in.
        /// </summary>
        public string mun { get; set; }
        /// <summary>
        /// Sign-in is refused when false, but only after the password has been checked.
        /// </summary>
        public bool habilitado { get; set; }
        /// <summary>
        /// Holds a BCrypt hash, written by UserService.Add and Change_key and checked by
        /// ValidatePasswordHash at sign-in.
        /// </summary>
        public string clave { get; set; }
        public string usuario_creo { get; set; }
    }

    public class Propietarios
    {
        public int id { get; set; }
        public int tipo_id { get; set; }
        public string ntipo { get; set; }
        public string documento { get; set; }
        public string nombre { get; set; }
        public string tel { get; set; }
        public string correo { get; set; }
    }

    public class Parametros
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public string ciudad { get; set; }
        public string dir { get; set; }
        public string nit { get; set; }
        public string correo { get; set; }
        public string tel { get; set; }
        public bool cobra_adicional { get; set; }
    }

    public class Estados_proc
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public decimal porc { get; set; }
    }

    public class Predios
    {
        public string codigo { get; set; }
        public string ntipo { get; set; }
        public string cedula { get; set; }
        public string nombre { get; set; }
        public string dir { get; set; }
        public string matricula { get; set; }
        public string zona { get; set; }
        public string estrato { get; set; }
        public int area_tet { get; set; }
        public int area_con { get; set; }
        public decimal avaluo { get; set; }
        public bool exento { get; set; }
        public bool municipio { get; set; }
        /// <summary>
        /// The value 1 makes the property a process candidate in CoactivosService; Procesa_Rec sets
        /// 2 when a staged payment names its code.
        /// </summary>
        public int estado { get; set; }
    }

    public class Procesos
    {
        public int id { get; set; }
        public string resolucion { get; set; }
        public DateTime fecha_mdto { get; set; }
        public string nestado { get; set; }
        public DateTime fecha_proc { get; set; }
    }

    public class Documentos
    {
        public int id { get; set; }
        /// <summary>
        /// Not a column but a row_number over the property's documents ordered by id, so ids 7 and
        /// 12 read as 1 and 2.
        /// </summary>
        public long num { get; set; }
        public string codigo_predial { get; set; }
        public string nombre { get; set; }
        public DateTime fecha { get; set; }
        public string archivo { get; set; }
        public string imagen { get; set; }
    }

    public class Archivo
    {
        public string Name { get; set; }
    }

    public class Persuasivos
    {
        public string comparendo { get; set; }
        public DateTime fecha { get; set; }
        public string cedula { get; set; }
        public string nombres { get; set; }
        public decimal valor { get; set; }
    }
}
