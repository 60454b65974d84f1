using System.Diagnostics;

namespace Repositorio.Util
{
    public static class EventoWindows
    {
        /// <summary>
        /// Writes the message to the event log pLog under the source pFonte, creating the source
        /// when it is missing. Under Mono, MONO_EVENTLOG_TYPE=local:&lt;folder&gt; keeps the log in
        /// files.
        /// </summary>
        public static void GravarEvento(string pLog, string pFonte, string pMensagem, EventLogEntryType pTipo)
        {
            if (!EventLog.SourceExists(pFonte)) EventLog.CreateEventSource(pFonte, pLog);
            EventLog.WriteEntry(pFonte, pMensagem, pTipo);
        }
    }
}
