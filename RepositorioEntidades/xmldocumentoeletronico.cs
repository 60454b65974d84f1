/*
 * Maps public.xmldocumentoeletronico, holding one stored XML per row together with its issuer,
 * layout version, access key and how it was included, plus cancellation columns. Every key part is
 * set by the caller, none by the database.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// The XML of an electronic document received or imported (CT-e 6, NF-e 12). The key is
	/// grupo, empresa, filial, sequencia; sequencia comes from fnc_sequence.
	/// </summary>
	[Table("xmldocumentoeletronico", Schema = "public")]
	public class xmldocumentoeletronico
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

		/// <summary>
		/// A long, so the sequence number can exceed the int range of the other key parts.
		/// </summary>
		[Key]
		[Column(Order = 3)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public long sequencia { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		public Nullable<DateTime> dtalt { get; set;}

		/// <summary>
		/// Non-nullable, so a tipodocumento that was never set is saved as 0 rather than rejected.
		/// </summary>
		[Required(ErrorMessage="O campo tipodocumento não foi definido.")]
		public int tipodocumento { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigoemissor { get; set;}

		[StringLength(10, ErrorMessage="O tamanho máximo são 10 caracteres.")]
		public string versaolayout { get; set;}

		[StringLength(44, ErrorMessage="O tamanho máximo são 44 caracteres.")]
		public string chaveacesso { get; set;}

		public string conteudoxml { get; set;}

		[Required(ErrorMessage="O campo tipoinclusao não foi definido.")]
		public int tipoinclusao { get; set;}

		/// <summary>
		/// A short, unlike the other int codes, so values above 32767 cannot be stored.
		/// </summary>
		[Required(ErrorMessage="O campo operacao não foi definido.")]
		public short operacao { get; set;}

		[Required(ErrorMessage="O campo geradodocumentoidee não foi definido.")]
		public int geradodocumentoidee { get; set;}

		/// <summary>
		/// This and the next three columns are nullable, so a document without cancellation data
		/// leaves them null.
		/// </summary>
		public Nullable<int> cancelardocumentoidee { get; set;}

		public Nullable<DateTime> dtcancelamento { get; set;}

		public Nullable<long> numeroprotocolocancelamento { get; set;}

		[StringLength(255, ErrorMessage="O tamanho máximo são 255 caracteres.")]
		public string motivocancelamento { get; set;}

	}
}
