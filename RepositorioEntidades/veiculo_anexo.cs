/*
 * Maps public.veiculo_anexo as a pure link table: its only columns form its composite key, veiculo
 * then anexo, two caller-set plates of up to 7 characters, so each pair can be stored only once.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A vehicle (anexo) attached to another (veiculo).
	/// </summary>
	[Table("veiculo_anexo", Schema = "public")]
	public class veiculo_anexo
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string veiculo { get; set;}

		[Key]
		[Column(Order = 1)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string anexo { get; set;}

	}
}
