/*
 * Maps one named parameter of a service. The key is codigoservico then nomeparametro, both
 * supplied by the caller, so each service has at most one row per parameter name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	[Table("gerenciamentoservico_parametro", Schema = "manutencao")]
	public class gerenciamentoservico_parametro
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int codigoservico { get; set;}

		[Key]
		[Column(Order = 1)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(100, ErrorMessage="O tamanho máximo são 100 caracteres.")]
		public string nomeparametro { get; set;}

		public string descricaoparametro { get; set;}

		public int formatoparametro { get; set;}

		/// <summary>
		/// valorparametro is stored as text of unbounded length.
		/// </summary>
		public string valorparametro { get; set;}

		public int lista { get; set;}

		public int visivel { get; set;}

	}
}
