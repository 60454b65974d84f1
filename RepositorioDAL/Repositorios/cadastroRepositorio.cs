/*
 * Table access for cadastro through RepositorioBase, built only without a log.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class cadastroRepositorio : RepositorioBase<cadastro>
    {
        public cadastroRepositorio() : base() { }
    }
}
