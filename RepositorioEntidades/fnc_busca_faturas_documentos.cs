namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_busca_faturas_documentos: callers read nothing from it.
	/// </summary>
	public class fnc_busca_faturas_documentos
	{
	}
}
