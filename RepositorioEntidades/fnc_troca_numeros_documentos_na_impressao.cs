namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_troca_numeros_documentos_na_impressao: the definitive range given to the
	/// documents; 0 at either end means none was given.
	/// </summary>
	public class fnc_troca_numeros_documentos_na_impressao
	{
		public int numeroinicialaserretornado { get; set;}

		public int numerofinalaserretornado { get; set;}
	}
}
