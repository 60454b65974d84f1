/*
 * Maps a queue row in the manutencao schema. situacao and tipo are always present, while the
 * optional columns identify the document by its type, company and branch, batch, access key,
 * event, issuer and number.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// The queue of documents whose distribution XML is to be copied: situacao 1 pending, 2
	/// done; tipo 1 issue, any other cancellation. Find takes sequencia.
	/// </summary>
	[Table("filaxmldistribuicao", Schema = "manutencao")]
	public class filaxmldistribuicao
	{
		/// <summary>
		/// sequencia is not generated by the database, so the caller must supply a unique value
		/// before inserting.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public long sequencia { get; set;}

		[Required(ErrorMessage="O campo situacao não foi definido.")]
		public int situacao { get; set;}

		[Required(ErrorMessage="O campo tipo não foi definido.")]
		public int tipo { get; set;}

		public Nullable<int> tipodocumento { get; set;}

		public Nullable<int> grupo { get; set;}

		public Nullable<int> empresa { get; set;}

		public Nullable<int> filial { get; set;}

		public Nullable<int> unidade { get; set;}

		[StringLength(2, ErrorMessage="O tamanho máximo são 2 caracteres.")]
		public string uf { get; set;}

		public Nullable<long> numerolote { get; set;}

		/// <summary>
		/// chaveacesso holds at most 44 characters, the length of an access key, and it is nullable
		/// like every locating column here.
		/// </summary>
		[StringLength(44, ErrorMessage="O tamanho máximo são 44 caracteres.")]
		public string chaveacesso { get; set;}

		public Nullable<long> sequenciaevento { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigoemissor { get; set;}

		public Nullable<int> diferenciadornumero { get; set;}

		public Nullable<int> serie { get; set;}

		public Nullable<int> numero { get; set;}

	}
}
