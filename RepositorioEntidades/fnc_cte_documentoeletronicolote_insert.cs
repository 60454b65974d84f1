namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_cte_documentoeletronicolote_insert: the electronic batch the document went
	/// into.
	/// </summary>
	public class fnc_cte_documentoeletronicolote_insert
	{
		public long numerolote { get; set;}
	}
}
