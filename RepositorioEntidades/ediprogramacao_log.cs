using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A message of an import schedule. The key is sequenciaprogramacao then id, the message's
	/// number within its schedule.
	/// </summary>
	[Table("ediprogramacao_log", Schema = "public")]
	public class ediprogramacao_log
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int sequenciaprogramacao { get; set;}

		[Key]
		[Column(Order = 1)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int id { get; set;}

		public string mensagem { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

	}
}
