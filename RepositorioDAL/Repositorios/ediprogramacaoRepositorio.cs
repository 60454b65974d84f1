/*
 * Gives ediprogramacao the data access of RepositorioBase; its constructor forwards pLog
 * unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class ediprogramacaoRepositorio : RepositorioBase<ediprogramacao>
    {
        public ediprogramacaoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
