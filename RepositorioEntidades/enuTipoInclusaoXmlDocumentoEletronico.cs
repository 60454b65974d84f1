namespace Repositorio.Entidades
{
	/// <summary>
	/// Stored as xmldocumentoeletronico.tipoinclusao: where an imported XML came from. The
	/// NF-e downloaded by the DFE4 service take their own code from its settings (4 by default).
	/// </summary>
	public enum enuTipoInclusaoXmlDocumentoEletronico
	{
		HBSIS = 1,
		MULTICTE = 2,
		EMAIL = 3
	}
}
