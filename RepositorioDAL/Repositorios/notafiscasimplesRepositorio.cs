using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    /// <summary>
    /// The repository of notafiscalsimples, under the name its callers spell.
    /// </summary>
    public class notafiscasimplesRepositorio : RepositorioBase<notafiscalsimples>
    {
        public notafiscasimplesRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
