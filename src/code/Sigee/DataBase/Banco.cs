using MySql.Data.MySqlClient;
using Sigee.DataBase.DTO;
using System;
using System.Data;
using System.Configuration;
using System.Collections.Generic;

namespace Sigee.DataBase
{
    public class Banco
    {
        private MySqlCommand cmd;
        private MySqlConnection conn;
        private MySqlDataAdapter sda;
        private string dbConn = "";

        public Banco(int tipoConexao, int tipoBanco)
        {
            conn = new MySqlConnection();

            // Only tipoBanco 1 sets a connection string. Any other value leaves the connection
            // without one, so OpenConnection cannot open it.
            switch (tipoBanco)
            {
                /* Mysql*/
                case 1:
                    // Only tipoConexao 1 selects production. Every other value, including 0 or
                    // negative ones, selects homologation.
                    switch (tipoConexao)
                    {
                        case 1: //Produção
                            dbConn = ConfigurationManager.ConnectionStrings["ConnectionMySqlProducao"].ConnectionString;
                            break;
                        default: //Homologação
                            dbConn = ConfigurationManager.ConnectionStrings["ConnectionMySqlHomologacao"].ConnectionString;
                            break;
                    }

                    conn.ConnectionString = dbConn;
                    break;
            }
        }

        /// <summary>
        /// Abre a conexão caso a mesma esteja fechada
        /// </summary>
        public void OpenConnection()
        {
            // An already open connection is left as it is, so calling this twice is harmless.
            if (conn.State == ConnectionState.Closed)
                conn.Open();
        }

        /// <summary>
        /// Monta querys ou instruções sql
        /// </summary>
        /// <param name="tipoCommando"> Tipo de comando sql: 1 - SP | 2 - Texto </param>
        /// <param name="listParametros"> Parametros que serão passados na query ou SP </param>
        /// <param name="query"> Query e/ou nome da SP que será executada </param>
        public void BuildCommand(int tipoCommando, List<ParamDTO> listParametros, string query)
        {
            // Each call replaces the previous command, so only the most recent query is executed.
            cmd = new MySqlCommand(query, conn);

            // Any value other than 1 or 2 keeps the MySqlCommand default, Text.
            switch (tipoCommando)
            {
                case 1: //SP
                    cmd.CommandType = CommandType.StoredProcedure;
                    break;
                case 2: //Texto
                    cmd.CommandType = CommandType.Text;
                    break;
            }

            //Verifica se tem parametros a serem passados na isntrução
            if(listParametros != null)
            {
                //Passa os parametros
                foreach (ParamDTO param in listParametros)
                {
                    // AddWithValue infers the MySQL type from the runtime type of the value. The
                    // names must match the placeholders or procedure parameters.
                    cmd.Parameters.AddWithValue(param.NomeParametro, param.ValorParametro);
                }
            }
        }

        /// <summary>
        /// Executa a SP ou a query montada anteriormente
        /// </summary>
        /// <param name="opcao">É definido pelo uso do programador | 1 - ExecuteNonQuery | 2 - ExecuteScalar</param>
        /// <returns> exibe a quantidade de linhas afetadas ou uma tabela (1-tabela / 0-nenhuma linha afetada ) </returns>
        public int ExecuteCommand(int opcao)
        {
            // BuildCommand must run first. Any option other than 1 or 2 returns 0 without
            // executing anything.
            switch (opcao)
            {
                case 1: //ExecuteNonQuery
                    return cmd.ExecuteNonQuery();

                case 2: //ExecuteSalar
                    // If no rows come back, ExecuteScalar gives null and Convert returns 0. A SQL
                    // NULL arrives as DBNull and throws InvalidCastException. A result of 42
                    // returns 42.
                    return Convert.ToInt32(cmd.ExecuteScalar());

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Obtem os dados da tabela passada como referência, e preenche com os dados da instrução sql montada anteriormente
        /// </summary>
        /// <param name="dtDados">Tabela referência com colunas e suas respectivas tipagem (string é criado com o tamanho default da coluna da tabela do Mysql)</param>
        public void ExecuteCommand(ref DataTable dtDados)
        {
            sda = new MySqlDataAdapter(cmd);
            // Fill opens and closes a closed connection by itself. It appends rows to whatever
            // dtDados already holds.
            sda.Fill(dtDados);
        }

        /// <summary>
        /// Caso a conexão não esteja fechada, a fecha e os objetos COmand e DataAdapter
        /// </summary>
        public void CloseConnection()
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();

            // After Dispose this instance cannot be opened again, so a new one is needed.
            if (conn != null)
                conn.Dispose();

            if (cmd != null)
                cmd.Dispose();

            if (sda != null)
                sda.Dispose();
        }
    }
}
