namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_documentoeletronico_exportarxml(tipodocumento, chaveacesso, opcao): the
	/// distribution XML (opcao 1) or the cancellation XML (opcao 2).
	/// </summary>
	public class fnc_documentoeletronico_exportarxml
	{
		public string conteudoxml { get; set;}
	}
}
