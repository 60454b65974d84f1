/*
 * Reads service parameters, stored as text in gerenciamentoservico_parametro, creating any missing
 * parameter with its default on first request and converting the text to the requested format.
 * Single values sit on the parameter row; list values sit in gerenciamentoservico_parametro_lista
 * rows sharing the service code and parameter name. It also runs the maintenance-schema database
 * function, and on a service's first run calls fnc_acao_servico before storing primeiraExecucao as
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repositorio.Entidades;
using Repositorio.DAL.Repositorios;
using Repositorio.DAL.Funcoes;

namespace Repositorio.Services.Maintenance
{
    /// <summary>
    /// Inherits Enums, which is where enuFormatoCampo comes from.
    /// </summary>
    public class ConsultaParametro : Enums
    {
        public void VerificarSchemaManutencao()
        {
            using (var funcao = new fnc_schema_manutencaoFuncao(true))
                funcao.ExecuteProc("fnc_schema_manutencao");
        }

        /// <summary>
        /// Does nothing unless pPrimeiraExecucao is true; the caller supplies that flag.
        /// </summary>
        public void AcaoPrimeiraExecucao(int pCodigoServico, bool pPrimeiraExecucao)
        {
            if (pPrimeiraExecucao)
            {
                using (var funcao = new fnc_schema_manutencaoFuncao(true))
                {
                    funcao.ExecuteProc("fnc_acao_servico", pCodigoServico.ToString());
                    using (var sprParametro = new gerenciamentoservico_parametroRepositorio(true))
                    {
                        // Expects the service's primeiraExecucao row to exist already; a null
                        // result would make the next line throw.
                        var objParametro = sprParametro.Find(pCodigoServico, "primeiraExecucao");
                        // Stored as "false" so that a later reading of this parameter ends the
                        // first-run action.
                        objParametro.valorparametro = "false";
                        sprParametro.Atualizar(objParametro);
                        sprParametro.SaveAll();
                    }
                }
            }
        }

        /// <summary>
        /// Same as the six-argument overload with apareceInterface true, so a newly created
        /// parameter gets visivel 1.
        /// </summary>
        public object RetornaValor(int nCodigoServico, enuFormatoCampo FormatoCampo, string NomeParametro, string DescricaoParametro, string ValorPadrao)
        {
            return RetornaValor(nCodigoServico, FormatoCampo, NomeParametro, DescricaoParametro, ValorPadrao, true);
        }

        public object RetornaValor(int nCodigoServico, enuFormatoCampo FormatoCampo, string NomeParametro, string DescricaoParametro, string ValorPadrao, bool apareceInterface)
        {
            // Returned unchanged if FormatoCampo matches none of the five cases of the switch.
            object retorno = new object();
            string parametro;

            using (var sprParametro = new gerenciamentoservico_parametroRepositorio(true))
            {
                // Matched on service code and name; if several rows match, only the first one
                // returned is used.
                var filtro = sprParametro.Get(x => x.codigoservico == nCodigoServico && x.nomeparametro == NomeParametro).FirstOrDefault();

                if (filtro == null)
                {
                    // Created with the default as its stored text; lista 2 marks a single value,
                    // and visivel is 1 when shown in the interface and 2 otherwise.
                    sprParametro.Adicionar(new gerenciamentoservico_parametro()
                    {
                        codigoservico = nCodigoServico,
                        nomeparametro = NomeParametro,
                        descricaoparametro = DescricaoParametro,
                        formatoparametro = (int)FormatoCampo,
                        valorparametro = ValorPadrao,
                        lista = 2,
                        visivel = apareceInterface ? 1 : 2
                    });
                    sprParametro.SaveAll();
                    // The default is used directly, without reading the saved row back.
                    parametro = ValorPadrao;
                }
                else parametro = filtro.valorparametro;

                // Converts the stored text: with Integer, "30" gives a boxed 30 and "abc" throws
                // FormatException; Numeric and DateTime parse with the current culture, so "1,5"
                // means 1.5 only where the comma is the decimal separator.
                switch (FormatoCampo)
                {
                    case Enums.enuFormatoCampo.Varchar: retorno = Convert.ToString(parametro);
                        break;
                    case Enums.enuFormatoCampo.Integer: retorno = Convert.ToInt32(parametro);
                        break;
                    case Enums.enuFormatoCampo.Boolean: retorno = Convert.ToBoolean(parametro);
                        break;
                    case Enums.enuFormatoCampo.Numeric: retorno = Convert.ToDecimal(parametro);
                        break;
                    case Enums.enuFormatoCampo.DateTime: retorno = Convert.ToDateTime(parametro);
                        break;
                }
            }
            return retorno;
        }

        public List<object> RetornaValorLista(int nCodigoServico, enuFormatoCampo FormatoCampo, string NomeParametro, string DescricaoParametro, string ValorPadrao)
        {
            return RetornaValorLista(nCodigoServico, FormatoCampo, NomeParametro, DescricaoParametro, ValorPadrao, true);
        }

        public List<object> RetornaValorLista(int nCodigoServico, enuFormatoCampo FormatoCampo, string NomeParametro, string DescricaoParametro, string ValorPadrao, bool Visivel)
        {
            List<object> retorno = new List<object>();

            using (var sprParametro = new gerenciamentoservico_parametroRepositorio(true))
            {
                var filtro = sprParametro.Get(x => x.codigoservico == nCodigoServico && x.nomeparametro == NomeParametro).FirstOrDefault();

                // A list parameter row keeps no value itself (lista 1); the default becomes the
                // first item in the separate list table.
                if (filtro == null)
                {
                    sprParametro.Adicionar(new gerenciamentoservico_parametro()
                    {
                        codigoservico = nCodigoServico,
                        nomeparametro = NomeParametro,
                        descricaoparametro = DescricaoParametro,
                        formatoparametro = (int)FormatoCampo,
                        lista = 1,
                        visivel = Visivel ? 1 : 2
                    });
                    sprParametro.SaveAll();

                    using (var sprListaParametro = new gerenciamentoservico_parametro_listaRepositorio(true))
                    {
                        sprListaParametro.Adicionar(new gerenciamentoservico_parametro_lista()
                        {
                            codigoservico = nCodigoServico,
                            nomeparametro = NomeParametro,
                            valorparametro = ValorPadrao
                        });
                        sprListaParametro.SaveAll();
                    }
                }

                // Reads every list row of the service and name, including one just added, so a new
                // parameter returns a one-item list holding its converted default.
                using (var sprLista = new gerenciamentoservico_parametro_listaRepositorio(true))
                    foreach (var item in sprLista.Get(x => x.codigoservico == nCodigoServico && x.nomeparametro == NomeParametro))
                        switch (FormatoCampo)
                        {
                            case Enums.enuFormatoCampo.Varchar: retorno.Add(Convert.ToString(item.valorparametro));
                                break;
                            case Enums.enuFormatoCampo.Integer: retorno.Add(Convert.ToInt32(item.valorparametro));
                                break;
                            case Enums.enuFormatoCampo.Boolean: retorno.Add(Convert.ToBoolean(item.valorparametro));
                                break;
                            case Enums.enuFormatoCampo.Numeric: retorno.Add(Convert.ToDecimal(item.valorparametro));
                                break;
                            case Enums.enuFormatoCampo.DateTime: retorno.Add(Convert.ToDateTime(item.valorparametro));
                                break;
                        }
            }

            // Empty when the parameter exists but has no list rows; items with an unhandled
            // FormatoCampo are skipped.
            return retorno;
        }
    }
}
