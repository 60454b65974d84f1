/*
 * Gives gerenciamentoservico_parametro the data access of RepositorioBase; its only constructor
 * forwards pSemLog to the base.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class gerenciamentoservico_parametroRepositorio : RepositorioBase<gerenciamentoservico_parametro>
    {
        public gerenciamentoservico_parametroRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
