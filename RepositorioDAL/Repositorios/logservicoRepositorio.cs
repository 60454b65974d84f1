/*
 * Gives logservico the data access of RepositorioBase; its constructor forwards pSemLog unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class logservicoRepositorio : RepositorioBase<logservico>
    {
        public logservicoRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
