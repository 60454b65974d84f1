/*
 * Gives pre_notafiscalsimples_item the data access of RepositorioBase; its only constructor
 * forwards pSemLog to the base.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class pre_notafiscalsimples_itemRepositorio : RepositorioBase<pre_notafiscalsimples_item>
    {
        public pre_notafiscalsimples_itemRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
