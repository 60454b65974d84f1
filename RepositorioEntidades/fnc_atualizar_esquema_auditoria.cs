namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_atualizar_esquema_auditoria(tabela): erro true with the reason in mensagem.
	/// </summary>
	public class fnc_atualizar_esquema_auditoria
	{
		public bool erro { get; set;}

		public string mensagem { get; set;}
	}
}
