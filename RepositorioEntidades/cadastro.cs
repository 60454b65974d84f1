/*
 * Maps the public.cadastro table: one row per cnpjcpfcodigo, with a nullable tacequiparado value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A registered person or company. Find takes cnpjcpfcodigo.
	/// </summary>
	[Table("cadastro", Schema = "public")]
	public class cadastro
	{
		/// <summary>
		/// The caller supplies this key. It is at most 20 characters and the database never
		/// generates it.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigo { get; set;}

		public Nullable<int> tacequiparado { get; set;}

	}
}
