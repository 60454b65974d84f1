using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Repositorio.DAL.Contexto;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class ediprogramacao_logRepositorio : RepositorioBase<ediprogramacao_log>
    {
        public ediprogramacao_logRepositorio(bool pSemLog) : base(pSemLog) { }

        /// <summary>
        /// The filter runs in the database and the rest in memory: the caller takes
        /// DefaultIfEmpty(0).Max() of the rows, which EF Core 3.1 cannot translate.
        /// </summary>
        public new IEnumerable<ediprogramacao_log> TransactionGet(RepositorioContexto contexto, Expression<Func<ediprogramacao_log, bool>> filtro)
        {
            return base.TransactionGet(contexto, filtro).AsEnumerable();
        }
    }
}
