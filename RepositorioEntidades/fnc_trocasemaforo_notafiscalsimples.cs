namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_trocasemaforo_notafiscalsimples: callers read nothing from it.
	/// </summary>
	public class fnc_trocasemaforo_notafiscalsimples
	{
	}
}
