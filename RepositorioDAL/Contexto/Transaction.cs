using System;
using Microsoft.EntityFrameworkCore;

namespace Repositorio.DAL.Contexto
{
    /// <summary>
    /// One context shared by the repositories and Funcao classes that take its ctx. Without
    /// Begin, each save commits on its own; after Begin, nothing is kept until Commit.
    /// </summary>
    public class Transaction : IDisposable
    {
        public RepositorioContexto ctx { get; private set; }

        public Transaction(Action<string> pLog)
        {
            ctx = new RepositorioContexto(pLog);
        }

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
