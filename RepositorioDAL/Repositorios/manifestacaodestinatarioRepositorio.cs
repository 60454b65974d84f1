/*
 * Gives manifestacaodestinatario the data access of RepositorioBase; its only constructor forwards
 * pLog to the base.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class manifestacaodestinatarioRepositorio : RepositorioBase<manifestacaodestinatario>
    {
        public manifestacaodestinatarioRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
