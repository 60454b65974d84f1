/*
 * Maps the public.documentoeletronicolote_documento table. Its first five key columns repeat the
 * key of documentoeletronicolote, with sequencia added as a sixth, so each row is addressed by a
 * lote key plus a number within it. No navigation property or foreign key attribute is declared,
 * so queries join the two tables only by matching these values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	[Table("documentoeletronicolote_documento", Schema = "public")]
	public class documentoeletronicolote_documento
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
		[StringLength(2, ErrorMessage="O tamanho máximo são 2 caracteres.")]
		public string uf { get; set;}

		[Key]
		[Column(Order = 3)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int tipodocumento { get; set;}

		[Key]
		[Column(Order = 4)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public long numerolote { get; set;}

		/// <summary>
		/// The caller does the numbering. The same sequencia may appear under different lotes but
		/// must be unique within one lote key.
		/// </summary>
		[Key]
		[Column(Order = 5)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int sequencia { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		public Nullable<DateTime> dtalt { get; set;}

		public Nullable<DateTime> dtprocessamento { get; set;}

		public Nullable<int> filialdocumento { get; set;}

		public Nullable<int> unidadedocumento { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigoemissordocumento { get; set;}

		public Nullable<int> diferenciadornumerodocumento { get; set;}

		public Nullable<int> seriedocumento { get; set;}

		public Nullable<DateTime> dtemissaodocumento { get; set;}

		public Nullable<int> numerosequenciadocumento { get; set;}

		public Nullable<int> situacao { get; set;}

		public Nullable<int> codigostatusresposta { get; set;}

		/// <summary>
		/// StringLength caps chaveacesso at 44 characters and the two digest fields below at 28. A
		/// longer string fails validation before it is written.
		/// </summary>
		[StringLength(44, ErrorMessage="O tamanho máximo são 44 caracteres.")]
		public string chaveacesso { get; set;}

		public Nullable<long> numeroprotocolo { get; set;}

		public string observacao { get; set;}

		public string descricaostatusresposta { get; set;}

		[StringLength(36, ErrorMessage="O tamanho máximo são 36 caracteres.")]
		public string dadosadicionais { get; set;}

		[StringLength(28, ErrorMessage="O tamanho máximo são 28 caracteres.")]
		public string digestvalueenvio { get; set;}

		[StringLength(28, ErrorMessage="O tamanho máximo são 28 caracteres.")]
		public string digestvalueresposta { get; set;}

	}
}
