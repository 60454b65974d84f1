namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_delecaodinamica_registro(tabela, campodata, dias, limite, condicao, flag).
	/// </summary>
	public class fnc_delecaodinamica_registro
	{
		public bool retorno { get; set;}

		public string mensagem { get; set;}

		public int linhasafetadas { get; set;}
	}
}
