namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_marcador_calculadiferenca.
	/// </summary>
	public class fnc_marcador_calculadiferenca
	{
		public int diferencamarcador { get; set;}
	}
}
