using System;

namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_gerar_cte_apartir_xml, read through
	/// gerardocumentoautomaticoRepositorio.ExecuteProc: the key of the CT-e made, or erro with its
	/// message.
	/// </summary>
	public class fnc_gerar_cte_apartir_xml
	{
		public bool erro { get; set;}

		public string mensagem { get; set;}

		public string exceptioncontext { get; set;}

		public Nullable<int> grupo { get; set;}

		public Nullable<int> empresa { get; set;}

		public Nullable<int> filial { get; set;}

		public Nullable<int> unidade { get; set;}

		public Nullable<int> diferenciadornumero { get; set;}

		public Nullable<int> serie { get; set;}

		public Nullable<int> numero { get; set;}
	}
}
