using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// An EDI import schedule: while ativoinativo is 1, the files of diretorioorigemimportacao are
	/// imported for the grupo, empresa, filial and unidade given, copied to diretoriobackup and
	/// moved to diretoriodestino. cnpjcpfcodigo is the supplier whose files they are.
	/// </summary>
	[Table("ediprogramacao", Schema = "public")]
	public class ediprogramacao
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int sequencia { get; set;}

		public int grupo { get; set;}

		public int empresa { get; set;}

		public int filial { get; set;}

		public int unidade { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigo { get; set;}

		/// <summary>
		/// The editipo of the files.
		/// </summary>
		public Nullable<int> codigoedi { get; set;}

		public Nullable<int> ativoinativo { get; set;}

		public Nullable<int> usuarioimportacao { get; set;}

		[StringLength(255, ErrorMessage="O tamanho máximo são 255 caracteres.")]
		public string diretorioorigemimportacao { get; set;}

		[StringLength(255, ErrorMessage="O tamanho máximo são 255 caracteres.")]
		public string diretoriobackup { get; set;}

		[StringLength(255, ErrorMessage="O tamanho máximo são 255 caracteres.")]
		public string diretoriodestino { get; set;}

	}
}
