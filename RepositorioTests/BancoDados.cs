using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Repositorio.Tests
{
    /// <summary>
    /// The tests' database, on the tests' own "ConnDB": built again from RepositorioDAL/sql for
    /// each test, and reached directly for the test's own data and checks.
    /// </summary>
    public static class BancoDados
    {
        public static readonly string Conexao = ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString;

        public static void Recriar()
        {
            var scripts = Directory.GetFiles(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "sql"), "*.sql").OrderBy(x => x);
            Executar("drop schema if exists manutencao cascade; drop schema public cascade; create schema public;");
            foreach (var script in scripts) Executar(File.ReadAllText(script));
        }

        public static void Executar(string sql, params object[] valores)
        {
            using (var conexao = new NpgsqlConnection(Conexao))
            using (var comando = new NpgsqlCommand(sql, conexao))
            {
                conexao.Open();
                for (int i = 0; i < valores.Length; i++) comando.Parameters.AddWithValue("p" + i, valores[i]);
                comando.ExecuteNonQuery();
            }
        }

        public static T Valor<T>(string sql, params object[] valores)
        {
            using (var conexao = new NpgsqlConnection(Conexao))
            using (var comando = new NpgsqlCommand(sql, conexao))
            {
                conexao.Open();
                for (int i = 0; i < valores.Length; i++) comando.Parameters.AddWithValue("p" + i, valores[i]);
                return (T)comando.ExecuteScalar();
            }
        }

        // Runs pAcao with the Windows event log kept as files (Mono's MONO_EVENTLOG_TYPE) and gives
        // the text of the events it wrote.
        public static string Eventos(Action pAcao)
        {
            var pasta = Path.Combine(Path.GetTempPath(), "eventos_" + Guid.NewGuid().ToString("N"));
            var anterior = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + pasta);
            try
            {
                pAcao();
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", anterior);
            }
            return Directory.Exists(pasta) ? string.Concat(Directory.GetFiles(pasta, "*", SearchOption.AllDirectories).Select(File.ReadAllText)) : "";
        }

        // Waits until the count is no longer 0, for at most pSegundos.
        public static void Esperar(string pContagem, int pSegundos)
        {
            var relogio = Stopwatch.StartNew();
            while (Valor<long>(pContagem) == 0 && relogio.Elapsed < TimeSpan.FromSeconds(pSegundos))
                Thread.Sleep(100);
        }
    }
}
