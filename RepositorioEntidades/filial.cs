/*
 * Maps a branch row of public.filial, keyed by group, company and branch code, with its active
 * flag, tax number, state and country.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A branch of a company. Find takes grupo, empresa, codigo.
	/// </summary>
	[Table("filial", Schema = "public")]
	public class filial
	{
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
		public int codigo { get; set;}

		/// <summary>
		/// ativoinativo is nullable, so callers checking whether a branch is active must treat null
		/// separately from any stored value.
		/// </summary>
		public Nullable<int> ativoinativo { get; set;}

		/// <summary>
		/// cnpj allows 14 characters, the length of an unformatted CNPJ.
		/// </summary>
		[StringLength(14, ErrorMessage="O tamanho máximo são 14 caracteres.")]
		public string cnpj { get; set;}

		[StringLength(2, ErrorMessage="O tamanho máximo são 2 caracteres.")]
		public string uf { get; set;}

		[StringLength(3, ErrorMessage="O tamanho máximo são 3 caracteres.")]
		public string pais { get; set;}

	}
}
