/*
 * Tests each scenario against both Banco and DbActions through one dynamic test body. Each
 * scenario opens a connection with Abre, builds a command with BuildCommand and runs it with
 * ExecuteCommand, then closes the connection. Results come back either as an int or in a
 * caller-supplied DataTable. The tests need a reachable database server holding both the sigee and
 * sigee_homologacao databases.
 */
using MySql.Data.MySqlClient;
using Sigee.DataBase;
using Sigee.DataBase.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace Sigee.Tests
{
    /// <summary>
    /// Testa Banco e DbActions (o mesmo helper com dois nomes) contra o MariaDB em 127.0.0.1
    /// </summary>
    public class BancoTests
    {
        /// <summary>
        /// Cria o helper pelo nome da classe e abre a conexão
        /// </summary>
        private static dynamic Abre(string classe, int tipoConexao, int tipoBanco = 1)
        {
            // Because the helper is dynamic, the same calls reach either class. Any name other
            // than "Banco" creates a DbActions.
            dynamic db = classe == "Banco" ? new Banco(tipoConexao, tipoBanco) : new DbActions(tipoConexao, tipoBanco);
            db.OpenConnection();
            return db;
        }

        private static List<ParamDTO> Parametros(params object[] nomesValores)
        {
            var lista = new List<ParamDTO>();
            // Arguments alternate name and value, so ("@a", "Ana", "@b", "Bruno") yields two
            // parameters. An odd count makes the lookup at i + 1 go out of range, and a non-string
            // name fails the cast.
            for (int i = 0; i < nomesValores.Length; i += 2)
                lista.Add(new ParamDTO { NomeParametro = (string)nomesValores[i], ValorParametro = nomesValores[i + 1] });
            return lista;
        }

        [Theory]
        [InlineData("Banco")]
        [InlineData("DbActions")]
        public void TipoConexao1EhProducaoEOutroEhHomologacao(string classe)
        {
            // Only tipoConexao 1 selects sigee. Both 2 and 0 fall to the homologation database.
            foreach (var (tipoConexao, esperado) in new[] { (1, "sigee"), (2, "sigee_homologacao"), (0, "sigee_homologacao") })
            {
                dynamic db = Abre(classe, tipoConexao);
                db.BuildCommand(2, null, "SELECT DATABASE()"); //Sem parametros
                DataTable dt = new DataTable();
                db.ExecuteCommand(ref dt);
                db.CloseConnection();
                Assert.Equal(esperado, dt.Rows[0][0]);
            }

            //Outro tipo de banco fica sem string de conexão
            Assert.Throws<MySqlException>(() => Abre(classe, 1, 2));
        }

        [Theory]
        [InlineData("Banco")]
        [InlineData("DbActions")]
        public void ComandoTextoRetornaLinhasAfetadasEOutraOpcaoNaoExecuta(string classe)
        {
            dynamic db = Abre(classe, 2);
            db.BuildCommand(2, null, "CREATE OR REPLACE TEMPORARY TABLE pessoa (nome VARCHAR(50))");
            db.ExecuteCommand(1);

            db.BuildCommand(2, Parametros("@a", "Ana", "@b", "Bruno"), "INSERT INTO pessoa VALUES (@a), (@b)");
            // Option 1 returns the affected row count, which is 2 for the two-row insert.
            Assert.Equal(2, db.ExecuteCommand(1));

            db.BuildCommand(2, Parametros("@a", "Carla"), "INSERT INTO pessoa VALUES (@a)");
            // Option 3 returns 0, and the later count of 2 shows it did not insert Carla.
            Assert.Equal(0, db.ExecuteCommand(3));

            db.BuildCommand(2, null, "SELECT COUNT(*) FROM pessoa");
            // Option 2 returns the first column of the first row as an int.
            Assert.Equal(2, db.ExecuteCommand(2));
            db.CloseConnection();
        }

        [Theory]
        [InlineData("Banco")]
        [InlineData("DbActions")]
        public void ProcedureComParametrosRetornaEscalar(string classe)
        {
            dynamic db = Abre(classe, 2);
            db.BuildCommand(2, null, "CREATE OR REPLACE PROCEDURE soma (IN a INT, IN b INT) SELECT a + b");
            db.ExecuteCommand(1);

            // Type 1 runs "soma" as a stored procedure, binding the parameters by name, so 20 + 22
            // gives 42.
            db.BuildCommand(1, Parametros("@a", 20, "@b", 22), "soma");
            Assert.Equal(42, db.ExecuteCommand(2));
            db.CloseConnection();
        }

        [Theory]
        [InlineData("Banco")]
        [InlineData("DbActions")]
        public void ExecuteCommandPreencheTabelaDoChamador(string classe)
        {
            DataTable dt = new DataTable();
            // The column is declared up front. Assert.Single then shows that the fill reused it
            // for the alias "nome" instead of adding a new one.
            dt.Columns.Add("nome", typeof(string));

            dynamic db = Abre(classe, 2);
            db.BuildCommand(2, Parametros("@a", "Ana", "@b", "Bruno"), "SELECT @a AS nome UNION ALL SELECT @b");
            db.ExecuteCommand(ref dt);
            db.CloseConnection();

            Assert.Equal(new[] { "Ana", "Bruno" }, new[] { dt.Rows[0]["nome"], dt.Rows[1]["nome"] });
            Assert.Single(dt.Columns);
        }

        [Theory]
        [InlineData("Banco")]
        [InlineData("DbActions")]
        public void CloseConnectionFechaAConexao(string classe)
        {
            dynamic db = Abre(classe, 2);
            db.BuildCommand(2, null, "SELECT 1");
            db.CloseConnection();

            // The command was built before closing, so the exception comes from executing on a
            // closed connection.
            Assert.Throws<InvalidOperationException>(() => db.ExecuteCommand(2));
        }
    }
}
