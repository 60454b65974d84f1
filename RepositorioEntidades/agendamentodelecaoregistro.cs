using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A deletion schedule: on the weekdays whose flag is 1, between hrexecucaoinicial and
	/// hrexecucaofinal (time of day), rows of nometabela older than qtddiapermanece days by
	/// campodatafiltro are deleted qtddelecaoregistro at a time.
	/// </summary>
	[Table("agendamentodelecaoregistro", Schema = "public")]
	public class agendamentodelecaoregistro
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int sequencia { get; set;}

		public int ativoinativo { get; set;}

		public int executardomingo { get; set;}

		public int executarsegunda { get; set;}

		public int executarterca { get; set;}

		public int executarquarta { get; set;}

		public int executarquinta { get; set;}

		public int executarsexta { get; set;}

		public int executarsabado { get; set;}

		public DateTime hrexecucaoinicial { get; set;}

		public DateTime hrexecucaofinal { get; set;}

		[StringLength(100, ErrorMessage="O tamanho máximo são 100 caracteres.")]
		public string nometabela { get; set;}

		[StringLength(100, ErrorMessage="O tamanho máximo são 100 caracteres.")]
		public string campodatafiltro { get; set;}

		public int qtddiapermanece { get; set;}

		public int qtddelecaoregistro { get; set;}

		public int segundointervalodelecao { get; set;}

	}
}
