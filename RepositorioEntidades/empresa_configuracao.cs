using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// Per-company settings: the EDIWS access key and the serial of the company's digital
	/// certificate. Find takes grupo, empresa.
	/// </summary>
	[Table("empresa_configuracao", Schema = "public")]
	public class empresa_configuracao
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int grupo { get; set;}

		[Key]
		[Column(Order = 1)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int empresa { get; set;}

		[StringLength(100, ErrorMessage="O tamanho máximo são 100 caracteres.")]
		public string chaveacessowebservicedocumentoeletronico { get; set;}

		[StringLength(60, ErrorMessage="O tamanho máximo são 60 caracteres.")]
		public string numeroserialcertificadodigital { get; set;}

	}
}
