namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_notafiscalsimples_recalcula_odometro: callers read nothing from it.
	/// </summary>
	public class fnc_notafiscalsimples_recalcula_odometro
	{
	}
}
