/*
 * Maps one row of public.tipoveiculo_centrocusto. The key order for Find is tipoveiculo,
 * empresalocado, filiallocado, unidadelocado, and the caller sets every part.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// The cost centre of a vehicle type where the vehicle is placed (empresalocado, filiallocado,
	/// unidadelocado).
	/// </summary>
	[Table("tipoveiculo_centrocusto", Schema = "public")]
	public class tipoveiculo_centrocusto
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(5, ErrorMessage="O tamanho máximo são 5 caracteres.")]
		public string tipoveiculo { get; set;}

		[Key]
		[Column(Order = 1)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int empresalocado { get; set;}

		[Key]
		[Column(Order = 2)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int filiallocado { get; set;}

		[Key]
		[Column(Order = 3)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int unidadelocado { get; set;}

		/// <summary>
		/// centrocusto is nullable, so a row can exist for a type and place yet give no cost
		/// centre; a reader must check for null as well as for a missing row.
		/// </summary>
		public Nullable<int> centrocusto { get; set;}

	}
}
