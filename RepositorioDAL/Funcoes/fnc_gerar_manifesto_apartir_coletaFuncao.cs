/*
 * Reads function rows into fnc_gerar_manifesto_apartir_coleta objects through FuncaoBase, on its
 * own context logging to pLog.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_gerar_manifesto_apartir_coletaFuncao : FuncaoBase<fnc_gerar_manifesto_apartir_coleta>
    {
        public fnc_gerar_manifesto_apartir_coletaFuncao(Action<string> pLog) : base(pLog) { }
    }
}
