namespace Sigee.DataBase.DTO
{
    /// <summary>
    /// Parametro passado na query ou SP montada pelo BuildCommand
    /// </summary>
    public class ParamDTO
    {
        /// <summary>
        /// Nome do parametro, como escrito na instrução (ex.: @nome)
        /// </summary>
        public string NomeParametro { get; set; }

        /// <summary>
        /// Valor do parametro
        /// </summary>
        public object ValorParametro { get; set; }
    }
}
