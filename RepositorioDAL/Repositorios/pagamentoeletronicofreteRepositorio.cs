/*
 * Gives pagamentoeletronicofrete the data access of RepositorioBase; its only constructor forwards
 * pLog to the base.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class pagamentoeletronicofreteRepositorio : RepositorioBase<pagamentoeletronicofrete>
    {
        public pagamentoeletronicofreteRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
