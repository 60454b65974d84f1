namespace Repositorio.Entidades.Types.PelvivioNotaFiscalSimples
{
	/// <summary>
	/// What PelvivioProcessaDocumentoPendente.BuscaMarcadorVeiculo returns; that method gives null
	/// and no caller reads a member.
	/// </summary>
	public class RetornoBuscaMarcadorVeiculo
	{
	}
}
