namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressao: callers read nothing
	/// from it.
	/// </summary>
	public class fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressao
	{
	}
}
