namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_busca_marcador_veiculo: the vehicle's previous odometer reading.
	/// </summary>
	public class fnc_busca_marcador_veiculo
	{
		public int marcadorveiculo { get; set;}
	}
}
