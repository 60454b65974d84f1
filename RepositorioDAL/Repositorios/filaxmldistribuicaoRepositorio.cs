/*
 * Gives filaxmldistribuicao the data access of RepositorioBase; its one constructor forwards pLog
 * unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class filaxmldistribuicaoRepositorio : RepositorioBase<filaxmldistribuicao>
    {
        public filaxmldistribuicaoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
