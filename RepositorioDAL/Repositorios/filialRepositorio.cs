/*
 * Gives filial the data access of RepositorioBase unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class filialRepositorio : RepositorioBase<filial>
    {
        /// <summary>
        /// Both constructors only call the matching base constructor.
        /// </summary>
        public filialRepositorio() : base() { }

        public filialRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
