namespace Repositorio.Services.ImportarDocumentoEletronicoEmitido
{
    /// <summary>
    /// unidade_configuracao.ambienteemissaohbsis / ambienteemissaomulticte: Producao picks the
    /// production address of the service, anything else the homologation one.
    /// </summary>
    public enum enuAmbienteEmissao
    {
        Producao = 1
    }

    /// <summary>
    /// tpEvento of a CT-e or NF-e event, compared as text with the event XML.
    /// </summary>
    public enum enuTipoEvento
    {
        Cancelamento = 110111
    }

    /// <summary>
    /// conhecimento.tipoinclusao of the CT-e made from imported XML.
    /// </summary>
    public enum enuTipoConhecimentoCTe
    {
        Unidocs = 1
    }
}
