/*
 * Maps one row of public.planoconta_habilitado_centrocusto, which holds only its four-part key, so
 * the presence of a row is what enables a pair of reduzido and centrocusto for a group and
 * company; nothing else records the pair.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A cost centre enabled for an account (reduzido).
	/// </summary>
	[Table("planoconta_habilitado_centrocusto", Schema = "public")]
	public class planoconta_habilitado_centrocusto
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int grupo { get; set;}

		[Key]
		[Column(Order = 1)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int empresa { get; set;}

		[Key]
		[Column(Order = 2)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int reduzido { get; set;}

		[Key]
		[Column(Order = 3)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int centrocusto { get; set;}

	}
}
