/*
 * Gives conhecimento the data access of RepositorioBase, built only from a pLog action.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class conhecimentoRepositorio : RepositorioBase<conhecimento>
    {
        public conhecimentoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
