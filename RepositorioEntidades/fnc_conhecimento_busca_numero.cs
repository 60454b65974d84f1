namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_conhecimento_busca_numero: callers read nothing from it.
	/// </summary>
	public class fnc_conhecimento_busca_numero
	{
	}
}
