/*
 * Gives planoconta_habilitado_centrocusto the data access of RepositorioBase, adding nothing; its
 * only constructor forwards pSemLog to the base.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class planoconta_habilitado_centrocustoRepositorio : RepositorioBase<planoconta_habilitado_centrocusto>
    {
        public planoconta_habilitado_centrocustoRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
