namespace Repositorio.Entidades
{
	/// <summary>
	/// Stored as xmldocumentoeletronico.geradodocumentoidee: whether the document was made from
	/// the XML yet. The DFE4 service writes the same 2 as a literal on the XML it stores.
	/// </summary>
	public enum enuXmlDocumentoEletronicoGeradoDocumentoIDEE
	{
		NaoGerado = 2
	}
}
