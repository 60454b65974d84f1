/*
 * Fills fnc_atualizar_esquema_auditoria objects from function rows through FuncaoBase; each select
 * text is handed to pLog first.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_atualizar_esquema_auditoriaFuncao : FuncaoBase<fnc_atualizar_esquema_auditoria>
    {
        public fnc_atualizar_esquema_auditoriaFuncao(Action<string> pLog) : base(pLog) { }
    }
}
