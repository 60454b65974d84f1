/*
 * Holds one result row of the internal simple invoice calculation: fuel totals, consumption
 * averages and odometer readings as non-nullable numbers.
 */
namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_calcula_notafiscalsimplesinterna.
	/// </summary>
	public class fnc_calcula_notaFiscalsimplesinterna
	{
		public decimal quantidadetotalcombustivel { get; set;}

		public decimal mediaconsumo { get; set;}

		public decimal mediaconsumorefrigeracao { get; set;}

		public int marcadorveiculo { get; set;}

		public int diferencamarcadorrefrigeracao { get; set;}
	}
}
