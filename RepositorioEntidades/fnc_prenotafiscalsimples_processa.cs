namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_prenotafiscalsimples_processa: callers read nothing from it.
	/// </summary>
	public class fnc_prenotafiscalsimples_processa
	{
	}
}
