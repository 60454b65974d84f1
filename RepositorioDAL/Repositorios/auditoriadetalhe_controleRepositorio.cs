using System;
using Repositorio.DAL.Contexto;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class auditoriadetalhe_controleRepositorio : RepositorioBase<auditoriadetalhe_controle>
    {
        public auditoriadetalhe_controleRepositorio(Action<string> pLog) : base(pLog) { }

        /// <summary>
        /// After a change of the system version: marks every table's control row modificado, so
        /// that its audit trigger is applied again (fnc_atualizar_estrutura_auditoria).
        /// </summary>
        public void AtualizarEstruturaTabela()
        {
            ComandoSQL.Executar(ctx, "select fnc_atualizar_estrutura_auditoria()");
        }
    }
}
