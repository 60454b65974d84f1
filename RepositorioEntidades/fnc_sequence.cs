namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_sequence(tabela, ...): the next sequencia of the table within the given key
	/// parts.
	/// </summary>
	public class fnc_sequence
	{
		public long sequencia { get; set;}
	}
}
