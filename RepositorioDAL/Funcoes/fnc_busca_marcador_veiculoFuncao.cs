/*
 * Fills fnc_busca_marcador_veiculo objects from function rows through FuncaoBase, on a context
 * with no log.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_busca_marcador_veiculoFuncao : FuncaoBase<fnc_busca_marcador_veiculo>
    {
        public fnc_busca_marcador_veiculoFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
