/*
 * Maps a service of the manutencao schema: a caller-supplied code with a name of up to 100
 * characters and a description of any length.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	[Table("gerenciamentoservico", Schema = "manutencao")]
	public class gerenciamentoservico
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int codigoservico { get; set;}

		[StringLength(100, ErrorMessage="O tamanho máximo são 100 caracteres.")]
		public string nome { get; set;}

		public string descricao { get; set;}

	}
}
