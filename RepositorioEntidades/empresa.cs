/*
 * Maps the public.empresa table, keyed by grupo and codigo. The grupo key column is also the
 * foreign key to the grupo entity reached through EntidadeGrupo. So an empresa row must point to
 * an existing grupo, and codigo is unique only within that grupo.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	[Table("empresa", Schema = "public")]
	public class empresa
	{
		/// <summary>
		/// The ForeignKey attribute names the navigation property, which ties this column to
		/// EntidadeGrupo so Entity Framework adds no separate foreign key column.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[ForeignKey("EntidadeGrupo")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int grupo { get; set;}

		/// <summary>
		/// Declared virtual so Entity Framework can lazy-load it through a proxy when lazy loading
		/// is on.
		/// </summary>
		public virtual grupo EntidadeGrupo { get; set;}

		[Key]
		[Column(Order = 1)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int codigo { get; set;}

		[StringLength(60, ErrorMessage="O tamanho máximo são 60 caracteres.")]
		public string nome { get; set;}

		[StringLength(8, ErrorMessage="O tamanho máximo são 8 caracteres.")]
		public string cnpj { get; set;}

		public Nullable<int> ativoinativo { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		public Nullable<DateTime> dtalt { get; set;}

		[StringLength(255, ErrorMessage="O tamanho máximo são 255 caracteres.")]
		public string logomarca { get; set;}

		public Nullable<int> temporizadorbrowses { get; set;}

		public Nullable<int> temporizadormensagens { get; set;}

		[StringLength(80, ErrorMessage="O tamanho máximo são 80 caracteres.")]
		public string homepage { get; set;}

		[Required(ErrorMessage="O campo utilizarmensagens não foi definido.")]
		public int utilizarmensagens { get; set;}

		public string chavesistema { get; set;}

		[StringLength(11, ErrorMessage="O tamanho máximo são 11 caracteres.")]
		public string login { get; set;}

		public Nullable<DateTime> dtinativo { get; set;}

		[StringLength(10, ErrorMessage="O tamanho máximo são 10 caracteres.")]
		public string sigla { get; set;}

	}
}
