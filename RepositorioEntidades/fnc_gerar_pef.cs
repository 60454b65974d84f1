namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_gerar_pef.
	/// </summary>
	public class fnc_gerar_pef
	{
		public bool erro { get; set;}

		public string mensagem { get; set;}

		public string exceptioncontext { get; set;}
	}
}
