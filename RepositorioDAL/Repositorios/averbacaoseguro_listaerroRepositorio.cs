/*
 * Table access for averbacaoseguro_listaerro through RepositorioBase, on its own context whose SQL
 * goes to pLog.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class averbacaoseguro_listaerroRepositorio : RepositorioBase<averbacaoseguro_listaerro>
    {
        public averbacaoseguro_listaerroRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
