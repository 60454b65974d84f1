/*
 * Gives documentoeletronicoeventoregistrado the data access of RepositorioBase unchanged; its only
 * constructor forwards pLog to the base.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class documentoeletronicoeventoregistradoRepositorio : RepositorioBase<documentoeletronicoeventoregistrado>
    {
        public documentoeletronicoeventoregistradoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
