using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// Per-branch settings. Find takes grupo, empresa, filial.
	/// </summary>
	[Table("filial_configuracao", Schema = "public")]
	public class filial_configuracao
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
		public int filial { get; set;}

		/// <summary>
		/// The last NSU of the tax authority's distribution service read for the branch (15 digits);
		/// empty means none yet.
		/// </summary>
		[StringLength(15, ErrorMessage="O tamanho máximo são 15 caracteres.")]
		public string ultimonsu { get; set;}

	}
}
