using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// One EDI file already imported, known by identificacaointercambio (its whole header line).
	/// The key sequencia is given by the database on insert.
	/// </summary>
	[Table("ediprocessado", Schema = "public")]
	public class ediprocessado
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)] 
		public long sequencia { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string embarcadora { get; set;}

		public string identificacaointercambio { get; set;}

		public Nullable<DateTime> dtintercambio { get; set;}

		public int grupo { get; set;}

		public int empresa { get; set;}

		public int filial { get; set;}

		public int unidade { get; set;}

		public Nullable<int> editipo { get; set;}

		public Nullable<int> usuarioimportacao { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

	}
}
