namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_contaapagar: callers read nothing from it.
	/// </summary>
	public class fnc_contaapagar
	{
	}
}
