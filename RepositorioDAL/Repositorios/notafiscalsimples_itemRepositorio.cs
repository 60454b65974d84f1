/*
 * Gives notafiscalsimples_item the data access of RepositorioBase; its one constructor forwards
 * pSemLog unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class notafiscalsimples_itemRepositorio : RepositorioBase<notafiscalsimples_item>
    {
        public notafiscalsimples_itemRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
