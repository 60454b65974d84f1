using System;

namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_conhecimento_importarxml_gerarcte: the key of the CT-e made from the stored
	/// XML, or erro with its message.
	/// </summary>
	public class fnc_conhecimento_importarxml_gerarcte
	{
		public bool erro { get; set;}

		public string mensagem { get; set;}

		public Nullable<int> grupo { get; set;}

		public Nullable<int> empresa { get; set;}

		public Nullable<int> filial { get; set;}

		public Nullable<int> unidade { get; set;}

		public Nullable<int> diferenciadornumero { get; set;}

		public Nullable<int> serie { get; set;}

		public Nullable<int> numero { get; set;}
	}
}
