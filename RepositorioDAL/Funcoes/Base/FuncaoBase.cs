using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Repositorio.DAL.Contexto;

namespace Repositorio.DAL.Funcoes.Base
{
    /// <summary>
    /// Calls PostgreSQL functions whose rows are T. The arguments arrive as SQL literals built
    /// by the callers ('text', numbers, NULL) and are run as given, at once:
    /// select * from nome(arg1, ...).
    /// </summary>
    public abstract class FuncaoBase<T> : IDisposable where T : new()
    {
        protected RepositorioContexto ctx;

        protected FuncaoBase() : this((Action<string>)null) { }

        /// <summary>
        /// Used by the settings classes themselves: the SQL goes to no log.
        /// </summary>
        protected FuncaoBase(bool pSemLog) : this((Action<string>)null) { }

        protected FuncaoBase(Action<string> pLog)
        {
            ctx = new RepositorioContexto(pLog);
        }

        public List<T> ExecuteProc(string nome, params string[] parametros)
        {
            return TransactionExecuteProc<T>(ctx, nome, parametros);
        }

        public List<R> ExecuteProc<R>(string nome, params string[] parametros) where R : new()
        {
            return TransactionExecuteProc<R>(ctx, nome, parametros);
        }

        public List<T> TransactionExecuteProc(RepositorioContexto contexto, string nome, params string[] parametros)
        {
            return TransactionExecuteProc<T>(contexto, nome, parametros);
        }

        public List<R> TransactionExecuteProc<R>(RepositorioContexto contexto, string nome, params string[] parametros) where R : new()
        {
            return Consultar<R>(contexto, "select * from " + nome + "(" + string.Join(", ", parametros) + ")");
        }

        /// <summary>
        /// select coluna from nome(arg1, ...).
        /// </summary>
        public List<T> ExecuteProcRetorno(string nome, string coluna, params string[] parametros)
        {
            return TransactionExecuteProcRetorno<T>(ctx, nome, coluna, parametros);
        }

        public List<R> ExecuteProcRetorno<R>(string nome, string coluna, params string[] parametros) where R : new()
        {
            return TransactionExecuteProcRetorno<R>(ctx, nome, coluna, parametros);
        }

        public List<R> TransactionExecuteProcRetorno<R>(RepositorioContexto contexto, string nome, string coluna, params string[] parametros) where R : new()
        {
            return Consultar<R>(contexto, "select " + coluna + " from " + nome + "(" + string.Join(", ", parametros) + ")");
        }

        /// <summary>
        /// A database error reaches the caller as the InnerException of an exception with the
        /// same message, where the callers read the function's error text.
        /// </summary>
        private static List<R> Consultar<R>(RepositorioContexto contexto, string sql) where R : new()
        {
            try
            {
                return ComandoSQL.Consultar<R>(contexto, sql);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// Begin, Commit and Rollback hold this instance's own calls in one transaction.
        /// </summary>
        public void Begin()
        {
            ctx.Database.BeginTransaction();
        }

        public void Commit()
        {
            if (ctx.Database.CurrentTransaction != null) ctx.Database.CommitTransaction();
        }

        public void Rollback()
        {
            if (ctx.Database.CurrentTransaction != null) ctx.Database.RollbackTransaction();
        }

        public void Dispose()
        {
            ctx.Dispose();
        }
    }
}
