/*
 * Maps a group of public.grupo, keyed by a caller-supplied codigo, with a name of up to 60
 * characters and a nullable active flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	[Table("grupo", Schema = "public")]
	public class grupo
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int codigo { get; set;}

		[StringLength(60, ErrorMessage="O tamanho máximo são 60 caracteres.")]
		public string nome { get; set;}

		public Nullable<int> ativoinativo { get; set;}

	}
}
