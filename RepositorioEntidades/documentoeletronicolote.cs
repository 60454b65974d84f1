/*
 * Maps the public.documentoeletronicolote table, whose rows are identified by a five-column
 * composite key of grupo, empresa, uf, tipodocumento and numerolote. The application supplies
 * every key column, since the database generates none of them. The Column Order values fix the key
 * order Entity Framework uses, so a key lookup such as DbSet.Find must pass the values in that
 * same order.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	[Table("documentoeletronicolote", Schema = "public")]
	public class documentoeletronicolote
	{
		/// <summary>
		/// Entity Framework needs a Column Order on each Key property once a key spans several
		/// columns. Renumbering them changes the argument order that key lookups expect.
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

		public Nullable<DateTime> dtinc { get; set;}

		public Nullable<DateTime> dtalt { get; set;}

		public Nullable<DateTime> dtenvio { get; set;}

		public Nullable<DateTime> dtresposta { get; set;}

		public Nullable<int> usuario { get; set;}

		[Required(ErrorMessage="O campo filial não foi definido.")]
		public int filial { get; set;}

		[Required(ErrorMessage="O campo unidade não foi definido.")]
		public int unidade { get; set;}

		public Nullable<int> situacao { get; set;}

		[Required(ErrorMessage="O campo ambienteemissao não foi definido.")]
		public int ambienteemissao { get; set;}

		[Required(ErrorMessage="O campo contingencia não foi definido.")]
		public int contingencia { get; set;}

		public Nullable<int> codigostatusenvio { get; set;}

		/// <summary>
		/// No StringLength is set here, so validation puts no limit on its length, unlike
		/// versaolayout.
		/// </summary>
		public string descricaostatusenvio { get; set;}

		public Nullable<long> numeroreciboentrega { get; set;}

		public Nullable<int> tempomedioresposta { get; set;}

		public Nullable<int> codigostatusresposta { get; set;}

		public string descricaostatusresposta { get; set;}

		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string versaolayout { get; set;}

		public Nullable<int> modalidadecontingencia { get; set;}

	}
}
