/*
 * Gives empresa the data access of RepositorioBase, constructed only with pLog.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class empresaRepositorio : RepositorioBase<empresa>
    {
        public empresaRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
