using System;
using System.Collections.Generic;
using Repositorio.DAL.Contexto;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class gerardocumentoautomaticoRepositorio : RepositorioBase<gerardocumentoautomatico>
    {
        public gerardocumentoautomaticoRepositorio(Action<string> pLog) : base(pLog) { }

        /// <summary>
        /// Runs select * from nome(arg1, ...) at once, with the arguments as the SQL literals the
        /// caller built, as FuncaoBase.ExecuteProc does; each row becomes one R.
        /// </summary>
        public List<R> ExecuteProc<R>(string nome, params string[] parametros) where R : new()
        {
            return ComandoSQL.Consultar<R>(ctx, "select * from " + nome + "(" + string.Join(", ", parametros) + ")");
        }
    }
}
