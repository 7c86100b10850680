using Sigee.DataBase;
using Sigee.DataBase.DTO;
using System;
using System.Collections.Generic;
using System.Data;

namespace Sigee.Exemplo
{
    public class Program
    {
        /// <summary>
        /// Grava os nomes passados na tabela pessoa e lista as pessoas com o total
        /// </summary>
        /// <param name="args"> 1º: ambiente (1 - Produção | outro - Homologação); demais: nomes a gravar </param>
        public static void Main(string[] args)
        {
            // Argument "1" selects production; anything else, or no argument, selects
            // homologation. The second value, 1, is the only database type with a connection
            // string.
            Banco banco = new Banco(args.Length > 0 && args[0] == "1" ? 1 : 2, 1);
            banco.OpenConnection();

            //Cria a tabela e a SP caso não existam
            banco.BuildCommand(2, null, "CREATE TABLE IF NOT EXISTS pessoa (id INT AUTO_INCREMENT PRIMARY KEY, nome VARCHAR(100) NOT NULL)");
            banco.ExecuteCommand(1);
            banco.BuildCommand(2, null, "CREATE PROCEDURE IF NOT EXISTS sp_conta_pessoas (IN prefixo VARCHAR(100)) SELECT COUNT(*) FROM pessoa WHERE nome LIKE CONCAT(prefixo, '%')");
            banco.ExecuteCommand(1);

            //Grava cada nome passado
            for (int i = 1; i < args.Length; i++)
            {
                // Names start at args[1] because args[0] is the environment. Each name goes in as
                // a parameter, not into the SQL text.
                banco.BuildCommand(2, new List<ParamDTO> { new ParamDTO { NomeParametro = "@nome", ValorParametro = args[i] } }, "INSERT INTO pessoa (nome) VALUES (@nome)");
                banco.ExecuteCommand(1);
            }

            //Prefixo vazio: conta todas as pessoas
            banco.BuildCommand(1, new List<ParamDTO> { new ParamDTO { NomeParametro = "@prefixo", ValorParametro = "" } }, "sp_conta_pessoas");
            // This runs after the inserts, so the count includes the new names. The empty prefix
            // matches every row because nome is NOT NULL.
            int total = banco.ExecuteCommand(2);

            DataTable dtPessoas = new DataTable();
            banco.BuildCommand(2, null, "SELECT id, nome FROM pessoa ORDER BY id");
            banco.ExecuteCommand(ref dtPessoas);
            // Closing before printing is fine because the rows are already in dtPessoas.
            banco.CloseConnection();

            foreach (DataRow pessoa in dtPessoas.Rows)
                Console.WriteLine(pessoa["id"] + " - " + pessoa["nome"]);
            Console.WriteLine("Total: " + total);
        }
    }
}
