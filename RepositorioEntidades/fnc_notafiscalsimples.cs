namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_notafiscalsimples: callers read nothing from it.
	/// </summary>
	public class fnc_notafiscalsimples
	{
	}
}
