/*
 * Table access for agendamentodelecaoregistro through RepositorioBase; each command's SQL is
 * handed to pLog.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class agendamentodelecaoregistroRepositorio : RepositorioBase<agendamentodelecaoregistro>
    {
        public agendamentodelecaoregistroRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
