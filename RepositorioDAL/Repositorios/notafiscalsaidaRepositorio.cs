/*
 * Gives notafiscalsaida the data access of RepositorioBase; its one constructor forwards pLog
 * unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class notafiscalsaidaRepositorio : RepositorioBase<notafiscalsaida>
    {
        public notafiscalsaidaRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
