/*
 * Gives unidade_configuracao the data access of RepositorioBase; its one constructor forwards pLog
 * unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class unidade_configuracaoRepositorio : RepositorioBase<unidade_configuracao>
    {
        public unidade_configuracaoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
