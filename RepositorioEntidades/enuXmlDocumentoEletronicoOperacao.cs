namespace Repositorio.Entidades
{
	/// <summary>
	/// Stored as xmldocumentoeletronico.operacao.
	/// </summary>
	public enum enuXmlDocumentoEletronicoOperacao
	{
		Incluir = 1
	}
}
