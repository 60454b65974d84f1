namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_omnilink_tratamento_xml(texto, sobra): textosobra is the incomplete tail
	/// to hand to the next call; erro with mensagem on failure.
	/// </summary>
	public class fnc_omnilink_tratamento_xml
	{
		public bool erro { get; set;}

		public string mensagem { get; set;}

		public string textosobra { get; set;}
	}
}
