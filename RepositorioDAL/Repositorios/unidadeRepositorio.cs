/*
 * Gives unidade the data access of RepositorioBase, constructed only with pLog.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class unidadeRepositorio : RepositorioBase<unidade>
    {
        public unidadeRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
