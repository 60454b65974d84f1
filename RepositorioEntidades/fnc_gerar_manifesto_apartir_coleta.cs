using System;

namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_gerar_manifesto_apartir_coleta: the key of the manifest made, its messages,
	/// and whether the charter's toll value must be asked of the PEF service.
	/// </summary>
	public class fnc_gerar_manifesto_apartir_coleta
	{
		public bool erro { get; set;}

		public string mensagem { get; set;}

		public string exceptioncontext { get; set;}

		public string mensagemadvertencia { get; set;}

		public string mensagemerro { get; set;}

		public string mensagemadvertenciaafretamento { get; set;}

		public string mensagemerroafretamento { get; set;}

		public Nullable<int> grupo { get; set;}

		public Nullable<int> empresa { get; set;}

		public Nullable<int> filial { get; set;}

		public Nullable<int> unidade { get; set;}

		public Nullable<int> diferenciadornumero { get; set;}

		public Nullable<int> serie { get; set;}

		public Nullable<int> numero { get; set;}

		public bool buscarpedagioadministradora { get; set;}

		public string categoriaveiculoadministradora { get; set;}
	}
}
