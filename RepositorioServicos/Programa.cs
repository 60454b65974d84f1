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
        public static void Main(string[] args)
        {
            foreach (var turno in Turnos((Enums.enuCodigoServico)Enum.Parse(typeof(Enums.enuCodigoServico), args[0])))
                new Thread(() =>
                {
                    while (true)
                    {
                        turno.Acao();
                        Thread.Sleep(TimeSpan.FromMinutes(turno.Minutos));
                    }
                }).Start();
        }

        public static List<Turno> Turnos(Enums.enuCodigoServico pServico)
        {
            switch (pServico)
            {
                case Enums.enuCodigoServico.CleanService:
                    var agendamento = new Agendamento();
                    return new List<Turno> { new Turno(agendamento.VerificarAgendamentos, agendamento.ParametroSistema.TempoPadraoProcessamento) };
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
        public int Minutos { get; private set; }

        public Turno(Action pAcao, int pMinutos)
        {
            Acao = pAcao;
            Minutos = pMinutos;
        }
    }
}
