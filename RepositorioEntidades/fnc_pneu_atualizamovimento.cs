namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_pneu_atualizamovimento: callers read nothing from it.
	/// </summary>
	public class fnc_pneu_atualizamovimento
	{
	}
}
