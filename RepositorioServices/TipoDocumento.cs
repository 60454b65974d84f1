namespace Repositorio.Services
{
    /// <summary>
    /// Document type codes, stored as tipodocumento. The charter (AutorizacaoCarregamento) has a
    /// code that no other document type uses.
    /// </summary>
    public enum TipoDocumento
    {
        AutorizacaoCarregamento = 1,
        Conhecimento = 6,
        NFE = 12,
        Manifesto = 23
    }
}
