/*
 * Gives gerenciamentoservico the data access of RepositorioBase; its one constructor forwards
 * pSemLog unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class gerenciamentoservicoRepositorio : RepositorioBase<gerenciamentoservico>
    {
        public gerenciamentoservicoRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
