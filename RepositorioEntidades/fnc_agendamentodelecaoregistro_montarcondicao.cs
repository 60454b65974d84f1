namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_agendamentodelecaoregistro_montarcondicao(sequencia): the extra filter of a
	/// deletion schedule, or retorno false with the reason.
	/// </summary>
	public class fnc_agendamentodelecaoregistro_montarcondicao
	{
		public bool retorno { get; set;}

		public string mensagem { get; set;}

		public string condicao { get; set;}
	}
}
