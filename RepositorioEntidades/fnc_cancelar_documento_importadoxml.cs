using System;

namespace Repositorio.Entidades
{
	/// <summary>
	/// Result of fnc_cancelar_documento_importadoxml: when averbar is true, the insurance row
	/// whose cancellation must be endorsed.
	/// </summary>
	public class fnc_cancelar_documento_importadoxml
	{
		public bool erro { get; set;}

		public string mensagem { get; set;}

		public bool averbar { get; set;}

		public Nullable<int> grupoaverbacao { get; set;}

		public Nullable<int> empresaaverbacao { get; set;}

		public Nullable<long> sequenciaaverbacao { get; set;}
	}
}
