using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A message of the Omnilink IAS tracker feed, as received. The key sequencia comes from the
	/// sequence manutencao.xmlomnilink_ias_seq.
	/// </summary>
	[Table("xmlomnilink_ias", Schema = "manutencao")]
	public class xmlomnilink_ias
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public long sequencia { get; set;}

		[StringLength(50, ErrorMessage="O tamanho máximo são 50 caracteres.")]
		public string codmsg { get; set;}

		public string conteudoxml { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		public Nullable<int> situacaoprocessado { get; set;}

	}
}
