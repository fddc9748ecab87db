/*
 * Shared data holders: a static municipality slot that sign-in writes, plus row classes for the
 * import staging tables and for process candidates, all filled by Dapper through matching column
 * names.
 */
namespace Coactivos_Predial.Shared.Models
{
    /// <summary>
    /// The municipality of the user who signed in last; the layout's header shows it.
    /// </summary>
    public static class MunicipioSingleton
    {
        /// <summary>
        /// Static, so there is one value for the whole process, replaced on every successful
        /// sign-in.
        /// </summary>
        public static string Municipio { get; set; }
    }

    /// <summary>
    /// A staged roll row; Procesa_Comp trims codigo, cedula, nombre and dir when copying it, and
    /// tipo becomes both predios.tipo and propietarios.tipo_id.
    /// </summary>
    public class Importados
    {
        public string codigo { get; set; }
        public string cedula { get; set; }
        public string nombre { get; set; }
        public string dir { get; set; }
        public int tipo { get; set; }
        public float avaluo { get; set; }
        public int area_tet { get; set; }
        public int area_con { get; set; }
        public string matricula { get; set; }
        public int estado { get; set; }
        public bool municipio { get; set; }
        public bool exento { get; set; }
        public string estrato { get; set; }
        public string zona { get; set; }
        public bool desenglobo { get; set; }
    }

    public class Recaudo_Externo
    {
        /// <summary>
        /// Procesa_Rec matches this exactly against predios.codigo.
        /// </summary>
        public string comparendo { get; set; }
        public string infractor { get; set; }
        public DateTime fecha { get; set; }
        public string fecha_real { get; set; }
        public string hora { get; set; }
        public double efectivo { get; set; }
        public double cheque { get; set; }
        public double vlr_adicional { get; set; }
        public int tipo_rec { get; set; }
        public string otro { get; set; }
        public string cod_canal { get; set; }
        public string divipo { get; set; }
        public double recaudo { get; set; }
        public string descrip { get; set; }
        public string num_con { get; set; }
    }

    /// <summary>
    /// A row of the candidates query: id is the persuasivo's, comparendo the property code,
    /// fecha_comp the property's date and fecha_mdto the persuasivo's.
    /// </summary>
    public class Coactivos
    {
        public int id { get; set; }
        public string comparendo { get; set; }
        public DateTime fecha_comp { get; set; }
        public string cedula { get; set; }
        public string nombres { get; set; }
        public DateTime fecha_mdto { get; set; }
        public decimal valor { get; set; }
    }
}
