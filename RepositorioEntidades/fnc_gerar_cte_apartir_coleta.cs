namespace Repositorio.Entidades
{
	/// <summary>
	/// One row of fnc_gerar_cte_apartir_coleta, read through
	/// gerardocumentoautomaticoRepositorio.ExecuteProc.
	/// </summary>
	public class fnc_gerar_cte_apartir_coleta
	{
		public bool erro { get; set;}

		public bool geradoconhecimento { get; set;}

		public string mensagem { get; set;}

		public string exceptioncontext { get; set;}
	}
}
