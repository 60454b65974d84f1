namespace Repositorio.Services
{
    /// <summary>
    /// Document type codes, stored as tipodocumento, as ProcessarNumeracao and
    /// ConsultarImportarDocumento name them. Conhecimento (the CT-e), NF-e and manifest are the
    /// codes the other files use as literals; nothing gives the charter's (AutorizacaoCarregamento),
    /// so it takes the first code that no other document type uses.
    /// </summary>
    public enum TipoDocumento
    {
        AutorizacaoCarregamento = 1,
        Conhecimento = 6,
        NFE = 12,
        Manifesto = 23
    }
}
