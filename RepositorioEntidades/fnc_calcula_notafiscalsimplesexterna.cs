/*
 * Holds one result row of the external simple invoice calculation, with the refrigeration unit's
 * previous odometer instead of the vehicle's.
 */
namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_calcula_notafiscalsimplesexterna.
	/// </summary>
	public class fnc_calcula_notafiscalsimplesexterna
	{
		public decimal quantidadetotalcombustivel { get; set;}

		public decimal mediaconsumo { get; set;}

		public decimal mediaconsumorefrigeracao { get; set;}

		public int marcadoranteriorrefrigeracao { get; set;}

		public int diferencamarcadorrefrigeracao { get; set;}
	}
}
