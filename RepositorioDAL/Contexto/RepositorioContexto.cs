using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Repositorio.DAL.Contexto
{
    /// <summary>
    /// The context over every entity of Repositorio.Entidades that names its table, on the
    /// "ConnDB" connection. Each repository, Funcao and Transaction owns one, with its own
    /// connection. Log, when given, receives the SQL of every command the context runs.
    /// </summary>
    public class RepositorioContexto : DbContext
    {
        private static readonly ComandoInterceptor interceptor = new ComandoInterceptor();

        /// <summary>
        /// Read once: under Mono, in an AppDomain other than the first (the test runner's), the
        /// SOAP client proxies replace the configuration that ConfigurationManager reads.
        /// </summary>
        private static readonly string conexao = ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString;

        public Action<string> Log { get; private set; }

        public RepositorioContexto(Action<string> pLog)
        {
            Log = pLog;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseNpgsql(conexao);
            optionsBuilder.AddInterceptors(interceptor);
        }

        /// <summary>
        /// EF Core takes a composite key only from the model builder, so each key is set here
        /// from the [Key] properties in their [Column(Order)] order.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            foreach (var tipo in typeof(Repositorio.Entidades.empresa).Assembly.GetTypes().Where(t => t.GetCustomAttribute<TableAttribute>() != null))
            {
                var chave = tipo.GetProperties()
                    .Where(p => p.GetCustomAttribute<KeyAttribute>() != null)
                    .OrderBy(p => p.GetCustomAttribute<ColumnAttribute>() == null ? 0 : p.GetCustomAttribute<ColumnAttribute>().Order)
                    .Select(p => p.Name).ToArray();
                modelBuilder.Entity(tipo).HasKey(chave);
            }
        }

        /// <summary>
        /// Hands the text of each command to the Log of the context that runs it.
        /// </summary>
        private class ComandoInterceptor : DbCommandInterceptor
        {
            private static void Registrar(DbCommand command, CommandEventData eventData)
            {
                var contexto = eventData.Context as RepositorioContexto;
                if (contexto != null && contexto.Log != null) contexto.Log(command.CommandText);
            }

            public override InterceptionResult<DbDataReader> ReaderExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result)
            {
                Registrar(command, eventData);
                return result;
            }

            public override InterceptionResult<int> NonQueryExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<int> result)
            {
                Registrar(command, eventData);
                return result;
            }

            public override InterceptionResult<object> ScalarExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<object> result)
            {
                Registrar(command, eventData);
                return result;
            }
        }
    }
}
