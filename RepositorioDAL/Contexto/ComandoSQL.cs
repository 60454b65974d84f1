using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Repositorio.DAL.Contexto
{
    /// <summary>
    /// Runs SQL text on a context's connection, inside its open transaction if there is one,
    /// after handing the text to the context's Log. Values go as parameters @p0, @p1...
    /// </summary>
    public static class ComandoSQL
    {
        /// <summary>
        /// Each row becomes one R: every column fills the property of the same name (or, for a
        /// name PostgreSQL cut to its 63 characters, the property whose name begins with it).
        /// </summary>
        public static List<R> Consultar<R>(RepositorioContexto ctx, string sql, params object[] valores) where R : new()
        {
            var lista = new List<R>();
            using (var comando = Criar(ctx, sql, valores))
            using (var leitor = comando.ExecuteReader())
                while (leitor.Read())
                {
                    var item = new R();
                    for (int i = 0; i < leitor.FieldCount; i++)
                    {
                        var propriedade = typeof(R).GetProperty(leitor.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                            ?? typeof(R).GetProperties().FirstOrDefault(p => leitor.GetName(i).Length == 63 && p.Name.StartsWith(leitor.GetName(i), StringComparison.OrdinalIgnoreCase));
                        if (propriedade == null || leitor.IsDBNull(i)) continue;
                        var tipo = Nullable.GetUnderlyingType(propriedade.PropertyType) ?? propriedade.PropertyType;
                        propriedade.SetValue(item, Convert.ChangeType(leitor.GetValue(i), tipo, CultureInfo.InvariantCulture));
                    }
                    lista.Add(item);
                }
            return lista;
        }

        /// <summary>
        /// The first column of the first row.
        /// </summary>
        public static object Escalar(RepositorioContexto ctx, string sql, params object[] valores)
        {
            using (var comando = Criar(ctx, sql, valores))
                return comando.ExecuteScalar();
        }

        /// <summary>
        /// Returns the number of rows the command changed.
        /// </summary>
        public static int Executar(RepositorioContexto ctx, string sql, params object[] valores)
        {
            using (var comando = Criar(ctx, sql, valores))
                return comando.ExecuteNonQuery();
        }

        private static System.Data.Common.DbCommand Criar(RepositorioContexto ctx, string sql, object[] valores)
        {
            if (ctx.Log != null) ctx.Log(sql);
            ctx.Database.OpenConnection();
            var comando = ctx.Database.GetDbConnection().CreateCommand();
            comando.CommandText = sql;
            if (ctx.Database.CurrentTransaction != null) comando.Transaction = ctx.Database.CurrentTransaction.GetDbTransaction();
            for (int i = 0; i < valores.Length; i++)
            {
                var parametro = comando.CreateParameter();
                parametro.ParameterName = "p" + i;
                parametro.Value = valores[i] ?? DBNull.Value;
                comando.Parameters.Add(parametro);
            }
            return comando;
        }
    }
}
