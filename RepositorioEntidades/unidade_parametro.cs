/*
 * Maps one row of public.unidade_parametro, one per unit and document type, holding the emission,
 * contingency and lot-size columns and the default series and numbering.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// Per-unit parameters of one document type. Find takes grupo, empresa, filial, unidade,
	/// tipodocumento.
	/// </summary>
	[Table("unidade_parametro", Schema = "public")]
	public class unidade_parametro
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
		public int unidade { get; set;}

		/// <summary>
		/// tipodocumento closes the key, so one unit holds at most one row per document type.
		/// </summary>
		[Key]
		[Column(Order = 4)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int tipodocumento { get; set;}

		/// <summary>
		/// Required cannot fail on these non-nullable ints; a value that is never set is saved as
		/// 0.
		/// </summary>
		[Required(ErrorMessage="O campo emitirdocumentoeletronico não foi definido.")]
		public int emitirdocumentoeletronico { get; set;}

		[Required(ErrorMessage="O campo contingenciadocumentoeletronico não foi definido.")]
		public int contingenciadocumentoeletronico { get; set;}

		public Nullable<int> modalidadecontingencia { get; set;}

		public Nullable<int> quantidadedocumentosloteemissaonormal { get; set;}

		public Nullable<int> quantidadedocumentosloteemissaocontingencia { get; set;}

		/// <summary>
		/// utilizarseriedistinta and seriepadrao are nullable and independent; nothing here
		/// requires seriepadrao when the flag is set.
		/// </summary>
		public Nullable<int> utilizarseriedistinta { get; set;}

		public Nullable<int> seriepadrao { get; set;}

		/// <summary>
		/// diferenciadornumeropadrao is non-nullable, unlike seriepadrao, so every row carries one,
		/// 0 if never assigned.
		/// </summary>
		[Required(ErrorMessage="O campo diferenciadornumeropadrao não foi definido.")]
		public int diferenciadornumeropadrao { get; set;}

		public Nullable<int> imprimirafretamentoaposdocumento { get; set;}

		public Nullable<int> condicaopagamento { get; set;}

	}
}
