using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// Why a pre_notafiscalsimples was refused. The key id comes from the sequence
	/// public.pre_notafiscalsimples_erro_seq; idnota is the pre-invoice's id, which may not exist
	/// yet when the error is written.
	/// </summary>
	[Table("pre_notafiscalsimples_erro", Schema = "public")]
	public class pre_notafiscalsimples_erro
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public long id { get; set;}

		public int idnota { get; set;}

		public string mensagem { get; set;}

		public Nullable<int> tipo { get; set;}

		public Nullable<int> tipoimportacao { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

	}
}
