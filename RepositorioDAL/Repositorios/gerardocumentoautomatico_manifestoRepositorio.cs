/*
 * Gives gerardocumentoautomatico_manifesto the data access of RepositorioBase, adding nothing; its
 * one constructor forwards pLog to the base.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class gerardocumentoautomatico_manifestoRepositorio : RepositorioBase<gerardocumentoautomatico_manifesto>
    {
        public gerardocumentoautomatico_manifestoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
