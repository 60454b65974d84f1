/*
 * Gives gerenciamentoservico_parametro_lista the data access of RepositorioBase, adding nothing;
 * its only constructor forwards pSemLog to the base.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class gerenciamentoservico_parametro_listaRepositorio : RepositorioBase<gerenciamentoservico_parametro_lista>
    {
        public gerenciamentoservico_parametro_listaRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
