/*
 * FuncaoBase over fnc_conhecimento_importarxml_gerarcte rows, on its own context whose SQL goes to
 * pLog.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_conhecimento_importarxml_gerarcteFuncao : FuncaoBase<fnc_conhecimento_importarxml_gerarcte>
    {
        public fnc_conhecimento_importarxml_gerarcteFuncao(Action<string> pLog) : base(pLog) { }
    }
}
