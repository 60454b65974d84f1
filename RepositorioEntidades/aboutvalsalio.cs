/*
 * Maps the aboutvalsalio table of schema public, whose three version parts the annotations cap at
 * 10 characters each.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// The system version (one row): versaosistema.releasesistema.subreleasesistema. codigo is only
	/// the row's key.
	/// </summary>
	[Table("aboutvalsalio", Schema = "public")]
	public class aboutvalsalio
	{
		/// <summary>
		/// With DatabaseGeneratedOption.None the database makes no codigo, so the caller must set
		/// it before an insert.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int codigo { get; set;}

		/// <summary>
		/// A longer value fails data-annotation validation with this message.
		/// </summary>
		[StringLength(10, ErrorMessage="O tamanho máximo são 10 caracteres.")]
		public string versaosistema { get; set;}

		[StringLength(10, ErrorMessage="O tamanho máximo são 10 caracteres.")]
		public string releasesistema { get; set;}

		[StringLength(10, ErrorMessage="O tamanho máximo são 10 caracteres.")]
		public string subreleasesistema { get; set;}

	}
}
