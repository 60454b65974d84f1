/*
 * Maps one row of public.tipoveiculo, keyed by a text code of up to 5 characters that the
 * application sets, with nullable tracao and padrao columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A vehicle type; tracao 1 marks a tractor.
	/// </summary>
	[Table("tipoveiculo", Schema = "public")]
	public class tipoveiculo
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(5, ErrorMessage="O tamanho máximo são 5 caracteres.")]
		public string codigo { get; set;}

		public Nullable<int> tracao { get; set;}

		public Nullable<int> padrao { get; set;}

	}
}
