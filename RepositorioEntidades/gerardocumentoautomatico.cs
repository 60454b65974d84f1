/*
 * Maps the public.gerardocumentoautomatico table, one automatic generation request per row, keyed
 * by a caller-supplied sequencia.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A request to generate documents automatically from a pickup (origem 1, the coleta key
	/// grupo ... numero) or a received XML (origem 2, chaveacesso). Each gerar* step is 1 while
	/// pending and 2 once done. Find takes sequencia.
	/// </summary>
	[Table("gerardocumentoautomatico", Schema = "public")]
	public class gerardocumentoautomatico
	{
		/// <summary>
		/// No value is generated on insert, so sequencia must be set before the row is added.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public long sequencia { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		[Required(ErrorMessage="O campo grupo não foi definido.")]
		public int grupo { get; set;}

		[Required(ErrorMessage="O campo empresa não foi definido.")]
		public int empresa { get; set;}

		[Required(ErrorMessage="O campo filial não foi definido.")]
		public int filial { get; set;}

		[Required(ErrorMessage="O campo unidade não foi definido.")]
		public int unidade { get; set;}

		/// <summary>
		/// Nullable, unlike grupo through unidade, so a request may leave these unset.
		/// </summary>
		public Nullable<int> diferenciadornumero { get; set;}

		public Nullable<int> serie { get; set;}

		public Nullable<int> numero { get; set;}

		/// <summary>
		/// Required on a non-nullable int only rejects a missing value, so a default 0 still passes
		/// validation.
		/// </summary>
		[Required(ErrorMessage="O campo tipodocumento não foi definido.")]
		public int tipodocumento { get; set;}

		[Required(ErrorMessage="O campo origem não foi definido.")]
		public int origem { get; set;}

		/// <summary>
		/// At most 44 characters, the length of an electronic document access key.
		/// </summary>
		[StringLength(44, ErrorMessage="O tamanho máximo são 44 caracteres.")]
		public string chaveacesso { get; set;}

		public Nullable<int> usuariocodigoemissor { get; set;}

		/// <summary>
		/// The four gerar* fields are plain ints, so a new row holds 0 in each unless it is set.
		/// </summary>
		[Required(ErrorMessage="O campo gerarconhecimento não foi definido.")]
		public int gerarconhecimento { get; set;}

		[Required(ErrorMessage="O campo gerarmanifesto não foi definido.")]
		public int gerarmanifesto { get; set;}

		[Required(ErrorMessage="O campo gerarpef não foi definido.")]
		public int gerarpef { get; set;}

		[Required(ErrorMessage="O campo gerarmdfe não foi definido.")]
		public int gerarmdfe { get; set;}

	}
}
