namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_averbacaoseguro_incluir: callers read nothing from it.
	/// </summary>
	public class fnc_averbacaoseguro_incluir
	{
	}
}
