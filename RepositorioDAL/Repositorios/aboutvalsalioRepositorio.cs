/*
 * Table access for aboutvalsalio through RepositorioBase, on a context of its own whose SQL goes
 * to pLog.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class aboutvalsalioRepositorio : RepositorioBase<aboutvalsalio>
    {
        public aboutvalsalioRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
