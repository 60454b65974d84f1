/*
 * Gives filial_configuracao the data access of RepositorioBase; its one constructor forwards pLog
 * unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class filial_configuracaoRepositorio : RepositorioBase<filial_configuracao>
    {
        public filial_configuracaoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
