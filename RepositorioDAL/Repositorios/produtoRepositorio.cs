/*
 * Gives produto the data access of RepositorioBase, constructed only with pSemLog.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class produtoRepositorio : RepositorioBase<produto>
    {
        public produtoRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
