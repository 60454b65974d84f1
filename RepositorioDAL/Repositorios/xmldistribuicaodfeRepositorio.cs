/*
 * Gives xmldistribuicaodfe the data access of RepositorioBase; its one constructor forwards pLog
 * unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class xmldistribuicaodfeRepositorio : RepositorioBase<xmldistribuicaodfe>
    {
        public xmldistribuicaodfeRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
