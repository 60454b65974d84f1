namespace Repositorio.Entidades
{
	/// <summary>
	/// Stored as xmldocumentoeletronico.operacao; the DFE4 service writes the same 1 as a literal.
	/// </summary>
	public enum enuXmlDocumentoEletronicoOperacao
	{
		Incluir = 1
	}
}
