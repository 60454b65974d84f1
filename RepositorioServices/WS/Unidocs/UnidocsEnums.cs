namespace Repositorio.Services.WS.Unidocs
{
    /// <summary>Values of respostaAutenticacao.codigo; any other value is a failure.</summary>
    public enum AutenticarEnum
    {
        Sucesso = 0
    }

    /// <summary>Values of respostaConsulta.codigo; any other value is a failure.</summary>
    public enum ConsultaDownloadEnum
    {
        Sucesso = 0,
        SessaoInvalida = 1,
        TimeOut = 2
    }

    /// <summary>Values of respostaResultadoConsulta.codigo; any other value is a failure.</summary>
    public enum ObterResultadoConsultaEnum
    {
        ArquivoDisponivel = 0,
        TimeOut = 2
    }

    /// <summary>Values of respostaResultadoConsulta.statusRequisicaoConsulta.</summary>
    public enum RequisicaoConsultaStatusEnum
    {
        Pendente = 0,
        PendenteProcessamento = 1,
        Sucesso = 2,
        Falha = 3,
        SucessoParcial = 4
    }

    /// <summary>Values of respostaDownload.codigo; any other value is a failure.</summary>
    public enum RealizarDownloadArquivosEnum
    {
        Sucesso = 0
    }

    /// <summary>Values of respostaDownload.statusArquivoCompactado; any other value means the
    /// file is not available.</summary>
    public enum ObterArquivosEnum
    {
        Sucesso = 0,
        PrestesSerSubstituidoNaProximaHora = 1
    }
}
