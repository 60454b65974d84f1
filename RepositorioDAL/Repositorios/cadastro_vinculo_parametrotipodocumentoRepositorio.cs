/*
 * Gives cadastro_vinculo_parametrotipodocumento the data access of RepositorioBase; its one
 * constructor only forwards pSemLog to the base.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class cadastro_vinculo_parametrotipodocumentoRepositorio : RepositorioBase<cadastro_vinculo_parametrotipodocumento>
    {
        public cadastro_vinculo_parametrotipodocumentoRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
