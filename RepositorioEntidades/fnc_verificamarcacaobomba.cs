namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_verificamarcacaobomba: callers read nothing from it.
	/// </summary>
	public class fnc_verificamarcacaobomba
	{
	}
}
