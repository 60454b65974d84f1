/*
 * Gives cadastro_vinculo_parametro the data access of RepositorioBase and adds nothing of its own.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class cadastro_vinculo_parametroRepositorio : RepositorioBase<cadastro_vinculo_parametro>
    {
        /// <summary>
        /// Either constructor only forwards its argument to the matching RepositorioBase
        /// constructor.
        /// </summary>
        public cadastro_vinculo_parametroRepositorio(bool pSemLog) : base(pSemLog) { }
        public cadastro_vinculo_parametroRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
