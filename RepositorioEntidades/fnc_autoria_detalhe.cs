namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_autoria_detalhe(sequencia, tabela, flag): where the next chunk starts, 0 when
	/// none is left.
	/// </summary>
	public class fnc_autoria_detalhe
	{
		public long proximasequencia { get; set;}
	}
}
