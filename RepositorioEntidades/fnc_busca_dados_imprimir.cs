using System;

namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_busca_dados_imprimir: the unit's print settings of a document (its default
	/// differentiator, the issuer's CNPJ/CPF and the printable range), or mensagem when it may not
	/// be printed.
	/// </summary>
	public class fnc_busca_dados_imprimir
	{
		public string mensagem { get; set;}

		public Nullable<int> diferenciadornumeropadrao_unidade_parametro { get; set;}

		public string cnpjcpfcodigoempresafilial { get; set;}

		public Nullable<int> numeroInicialaserimpresso_tela { get; set;}

		public Nullable<int> numerofinalaserimpresso_tela { get; set;}

		public int numeroinicial_tela { get; set;}

		public Nullable<int> numerocontroleformulario_tela { get; set;}
	}
}
