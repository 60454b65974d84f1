/*
 * Gives grupo the data access of RepositorioBase, constructed only with pLog.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class grupoRepositorio : RepositorioBase<grupo>
    {
        public grupoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
