/*
 * Maps averbacaoseguro in schema public: a long sequencia under grupo and empresa identifies each
 * row, and every document field other than tipodocumento is nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A cargo insurance endorsement of a document (tipodocumento and the *documento fields).
	/// The key is grupo, empresa, sequencia. situacao 1 is pending and 3 failed.
	/// </summary>
	[Table("averbacaoseguro", Schema = "public")]
	public class averbacaoseguro
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int grupo { get; set;}

		[Key]
		[Column(Order = 1)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int empresa { get; set;}

		/// <summary>
		/// sequencia is a long, unlike the int grupo and empresa, and like them it is never
		/// generated by the database.
		/// </summary>
		[Key]
		[Column(Order = 2)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public long sequencia { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		/// <summary>
		/// tipodocumento and situacao are non-nullable ints, so they always hold a value, 0 when
		/// unset.
		/// </summary>
		[Required(ErrorMessage="O campo tipodocumento não foi definido.")]
		public int tipodocumento { get; set;}

		public Nullable<int> filialdocumento { get; set;}

		public Nullable<int> unidadedocumento { get; set;}

		public Nullable<int> diferenciadornumerodocumento { get; set;}

		public Nullable<int> seriedocumento { get; set;}

		public Nullable<int> numerodocumento { get; set;}

		public Nullable<DateTime> dtemissaodocumento { get; set;}

		public Nullable<int> evento { get; set;}

		[Required(ErrorMessage="O campo situacao não foi definido.")]
		public int situacao { get; set;}

		/// <summary>
		/// No StringLength, so xmlretorno gets no length check.
		/// </summary>
		public string xmlretorno { get; set;}

	}
}
