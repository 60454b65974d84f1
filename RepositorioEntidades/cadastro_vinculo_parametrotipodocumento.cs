/*
 * Maps one row of public.cadastro_vinculo_parametrotipodocumento for Entity Framework. None of its
 * five key columns is generated by the database, so the caller sets all five. The remaining
 * columns are optional integer settings that read as null when the row leaves them unset.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// The parameters of a registered party in one link for one document type. The key is grupo,
	/// empresa, cnpjcpfcodigo, vinculo, tipodocumento, in that order for Find.
	/// </summary>
	[Table("cadastro_vinculo_parametrotipodocumento", Schema = "public")]
	public class cadastro_vinculo_parametrotipodocumento
	{
		/// <summary>
		/// Every key part must be filled before saving, and a row that repeats all five values of
		/// an existing one is a duplicate key that the database refuses.
		/// </summary>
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
		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigo { get; set;}

		[Key]
		[Column(Order = 3)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int vinculo { get; set;}

		[Key]
		[Column(Order = 4)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int tipodocumento { get; set;}

		/// <summary>
		/// Each setting below is nullable, so callers must handle null as well as a stored value.
		/// </summary>
		public Nullable<int> formapagamento1 { get; set;}

		public Nullable<int> produtopadraoimportacaopedagio { get; set;}

		public Nullable<int> grupoprodutopadraoimportacaopedagio { get; set;}

		public Nullable<int> subgrupoprodutopadraoimportacaopedagio { get; set;}

		public Nullable<int> baseparaimportacaopedagio { get; set;}

		public Nullable<int> reduzidoimportacaopedagio { get; set;}

		public Nullable<int> centrocustoimportacaopedagio { get; set;}

		public Nullable<int> gerarcontaapagaredipedagio { get; set;}

		public Nullable<int> compoesomentecustoacertoviagemimportacaopedagio { get; set;}

	}
}
