using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// The parameters of a registered party in one link (vinculo 2 supplier, 22 tracker). The key
	/// is grupo, empresa, cnpjcpfcodigo, vinculo, in that order for Find.
	/// </summary>
	[Table("cadastro_vinculo_parametro", Schema = "public")]
	public class cadastro_vinculo_parametro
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
		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigo { get; set;}

		[Key]
		[Column(Order = 3)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int vinculo { get; set;}

		public Nullable<int> tipotitulopadrao { get; set;}

		public Nullable<int> tiposervidorintegracaorastreadora { get; set;}

		[StringLength(100, ErrorMessage="O tamanho máximo são 100 caracteres.")]
		public string hostrastreadora { get; set;}

		public Nullable<int> portarastreadora { get; set;}

	}
}
