namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_busca_cavalo: the tractor's plate.
	/// </summary>
	public class fnc_busca_cavalo
	{
		public string placa { get; set;}
	}
}
