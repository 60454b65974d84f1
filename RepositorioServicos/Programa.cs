/*
 * Runs one named background service as a process. Main turns its command-line argument into a
 * service code. Turnos builds that service's business object once and wraps its work methods in
 * Turno values. Main then gives every Turno its own thread, which runs the work and sleeps for the
 * turn's interval, with no end. The tests call Turnos directly and run a turn's Acao once, without
 * a thread. Turns of one service share one business object, so state it keeps carries over from
 * run to run and, when there are two turns, between two threads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Repositorio.Services.AgendamentoCleanService;
using Repositorio.Services.Auditoria;
using Repositorio.Services.Maintenance;

namespace Repositorio.Servicos
{
    /// <summary>
    /// Starts one service: Repositorio.Servicos.exe &lt;service&gt;, a name of
    /// Enums.enuCodigoServico. The service's business class is created once; each of its turns
    /// runs at once and then every interval of its settings.
    /// </summary>
    public static class Programa
    {
        /// <summary>
        /// With no argument, args[0] throws IndexOutOfRangeException. A name that is not a member
        /// of enuCodigoServico makes Enum.Parse throw ArgumentException, and a member without a
        /// case throws from Turnos. In each of these cases no thread starts.
        /// </summary>
        public static void Main(string[] args)
        {
            foreach (var turno in Turnos((Enums.enuCodigoServico)Enum.Parse(typeof(Enums.enuCodigoServico), args[0])))
                new Thread(() =>
                {
                    // New threads are foreground threads, so the process stays up after Main
                    // returns, and this loop has no exit.
                    while (true)
                    {
                        turno.Acao();
                        // The wait starts only after the action returns, so runs are spaced by the
                        // action's own time plus the interval. With Minutos = 10 and a run of 3
                        // minutes, runs start 13 minutes apart; with Minutos = 0, the next run
                        // starts at once.
                        Thread.Sleep(TimeSpan.FromMinutes(turno.Minutos));
                    }
                }).Start();
        }

        /// <summary>
        /// Builds pServico's business object and returns its turns: one for most services, two for
        /// the feed service. The interval is read from ParametroSistema here, once, and copied into
        /// the Turno as an int, so it does not follow later changes to that setting.
        /// </summary>
        public static List<Turno> Turnos(Enums.enuCodigoServico pServico)
        {
            switch (pServico)
            {
                case Enums.enuCodigoServico.MDService:
                    var consulta = new Repositorio.Services.ManifestacaoDestinatario.Consulta();
                    return new List<Turno> { new Turno(consulta.Consultar, consulta.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.CleanService:
                    var agendamento = new Agendamento();
                    return new List<Turno> { new Turno(agendamento.VerificarAgendamentos, agendamento.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.AverbacaoService:
                    var averbacao = new Repositorio.Services.Averbacao.Averbacao();
                    return new List<Turno> { new Turno(averbacao.VerificarAverbacaoPendente, averbacao.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.APDAService:
                    var processamento = new Repositorio.Services.ProcessamentoDocumento.Processamento();
                    return new List<Turno> { new Turno(processamento.ValidarProcessarDocumento, processamento.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.IDEEService:
                    var importacao = new Repositorio.Services.ImportarDocumentoEletronicoEmitido.ConsultarImportarDocumento();
                    return new List<Turno> { new Turno(importacao.ExecutarProcedimento, importacao.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.Pelvivio_DFE4Service:
                    var download = new Repositorio.Services.DFE4.DownloadDFe();
                    return new List<Turno> { new Turno(download.ExecutarProcedimento, download.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.Pelvivio_XMLDISTRIBUICAOService:
                    var copia = new Repositorio.Services.XmlDistribuicao.CopiaXmlDistribuicao();
                    return new List<Turno> { new Turno(copia.ExecutarProcedimento, copia.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.Pelvivio_Doc:
                    var geracao = new Repositorio.Services.GerarDocumentoAutomatico.GerarDocumentoAutomatico();
                    return new List<Turno> { new Turno(geracao.ExecutarProcedimento, geracao.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.PelvivioNotaFiscalSimples:
                    var pendente = new Repositorio.Services.PelvivioProcessaDocumentoPendente.PelvivioProcessaDocumentoPendente();
                    return new List<Turno> { new Turno(pendente.VerificarNotaPendente, pendente.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.Pelvivio_E:
                    // The processar* settings choose which passes a turn runs.
                    var eletronico = new Repositorio.Services.ProcessamentoDocumentoEletronico.ProcessamentoDocumentoEletronico();
                    // The four processar* flags are read at each run, not when the turn is built.
                    // The enabled passes run one after another in this order: CTe, NFe, PEF, MDFe.
                    // An exception in one pass stops the passes after it in that run.
                    return new List<Turno> { new Turno(() =>
                    {
                        if (eletronico.ParametroSistema.processarCTe) eletronico.ExecutarProcedimentoCTe();
                        if (eletronico.ParametroSistema.processarNFe) eletronico.ExecutarProcedimentoNFe();
                        if (eletronico.ParametroSistema.processarPEF) eletronico.ExecutarProcedimentoPEF();
                        if (eletronico.ParametroSistema.processarMDFe) eletronico.ExecutarProcedimentoMDFe();
                    }, eletronico.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.PelvivioProcessarNumeracao:
                    var numeracao = new Repositorio.Services.ProcessarNumeracao.ProcessarNumeracao();
                    // Same scheme with two passes, conhecimento before manifesto, each run only
                    // when its flag is true at that run.
                    return new List<Turno> { new Turno(() =>
                    {
                        if (numeracao.ParametroSistema.processarConhecimento) numeracao.ExecutarProcedimentoConhecimento();
                        if (numeracao.ParametroSistema.processarManifesto) numeracao.ExecutarProcedimentoManifesto();
                    }, numeracao.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.PelvivioOmnilink_IAS:
                    // ExecutarProcedimento reads the feed for as long as it stays connected.
                    var omnilink = new Repositorio.Services.Omnilink_IAS.Omnilink_IAS_Integracao();
                    // Two turns on one instance, so feed reading and XML deletion run on two
                    // threads, each with its own interval setting. Because the feed pass lasts
                    // while connected, the next connection is made only after it returns and its
                    // interval has passed.
                    return new List<Turno>
                    {
                        new Turno(omnilink.ExecutarProcedimento, omnilink.ParametroSistema.TempoPadraoProcessamento),
                        new Turno(omnilink.ExcluirXML, omnilink.ParametroSistema.TempoPadraoProcessamentoExcluirXML)
                    };
                case Enums.enuCodigoServico.PelvivioImportaNotaFiscalSImples:
                    var importaNota = new Repositorio.Services.PelvivioImportaNotaFiscalSimples.PelvivioImportaNotaFiscalSimples();
                    return new List<Turno> { new Turno(importaNota.ImportaNota, importaNota.ParametroSistema.TempoPadraoProcessamento) };
                case Enums.enuCodigoServico.PelvivioAuditoria:
                    var auditoria = new Auditoria_Detalhada();
                    return new List<Turno> { new Turno(auditoria.ExecutarProcedimento, auditoria.ParametroSistema.TempoPadraoProcessamento) };
                default:
                    throw new ArgumentException("Serviço sem turno: " + pServico);
            }
        }
    }

    /// <summary>
    /// One turn of a service and its interval in minutes.
    /// </summary>
    public class Turno
    {
        public Action Acao { get; private set; }
        /// <summary>
        /// Wait after each run, in minutes, passed by Main to TimeSpan.FromMinutes.
        /// </summary>
        public int Minutos { get; private set; }

        /// <summary>
        /// Both values are set only here, so a Turno does not change once built.
        /// </summary>
        public Turno(Action pAcao, int pMinutos)
        {
            Acao = pAcao;
            Minutos = pMinutos;
        }
    }
}
