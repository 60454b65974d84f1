namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_verifica_bloqueio_contabilidade: anything but "S" in the first member
	/// refuses the document, with mensagem.
	/// </summary>
	public class fnc_verifica_bloqueio_contabilidade
	{
		public string UsuarioPossuiAcessoEspecialDocumentoParaAlterarIgnorandoBloqueioContabilidade { get; set;}

		public string mensagem { get; set;}
	}
}
