namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_verifica_dados_imprimir: mensagem is filled when the document may not be
	/// issued.
	/// </summary>
	public class fnc_verifica_dados_imprimir
	{
		public string mensagem { get; set;}
	}
}
