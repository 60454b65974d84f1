/*
 * Maps one row of public.unidade with a four-part key set by the application and a single nullable
 * ativoinativo column.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A unit of a branch. The key is grupo, empresa, filial, codigo.
	/// </summary>
	[Table("unidade", Schema = "public")]
	public class unidade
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
		public int filial { get; set;}

		[Key]
		[Column(Order = 3)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int codigo { get; set;}

		/// <summary>
		/// ativoinativo is nullable, so a unit may have no stored value at all; each reader decides
		/// how null is treated.
		/// </summary>
		public Nullable<int> ativoinativo { get; set;}

	}
}
