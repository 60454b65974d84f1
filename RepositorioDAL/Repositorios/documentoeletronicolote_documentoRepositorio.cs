/*
 * Gives documentoeletronicolote_documento the plain data access of RepositorioBase; its only
 * constructor forwards pLog to the base.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class documentoeletronicolote_documentoRepositorio : RepositorioBase<documentoeletronicolote_documento>
    {
        public documentoeletronicolote_documentoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
