/*
 * Gives unidade_idee_embarcador the data access of RepositorioBase; its only constructor forwards
 * pLog to the base.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class unidade_idee_embarcadorRepositorio : RepositorioBase<unidade_idee_embarcador>
    {
        public unidade_idee_embarcadorRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
