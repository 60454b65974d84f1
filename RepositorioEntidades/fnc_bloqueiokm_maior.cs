namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_bloqueiokm_maior: mensagem is filled when the odometer reading is refused.
	/// </summary>
	public class fnc_bloqueiokm_maior
	{
		public string mensagem { get; set;}
	}
}
