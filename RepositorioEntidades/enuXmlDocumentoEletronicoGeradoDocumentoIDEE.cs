namespace Repositorio.Entidades
{
	/// <summary>
	/// Stored as xmldocumentoeletronico.geradodocumentoidee: whether the document was made from
	/// the XML yet.
	/// </summary>
	public enum enuXmlDocumentoEletronicoGeradoDocumentoIDEE
	{
		NaoGerado = 2
	}
}
