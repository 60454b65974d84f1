/*
 * Gives manifesto_composicao the data access of RepositorioBase; its one constructor forwards pLog
 * unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class manifesto_composicaoRepositorio : RepositorioBase<manifesto_composicao>
    {
        public manifesto_composicaoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
