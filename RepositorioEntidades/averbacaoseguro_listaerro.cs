using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// An error code of the insurance administrator; servicoreprocessarerro 1 lets the
	/// AverbacaoService send a row that failed with it again.
	/// </summary>
	[Table("averbacaoseguro_listaerro", Schema = "public")]
	public class averbacaoseguro_listaerro
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string codigoerroadministradora { get; set;}

		public Nullable<int> servicoreprocessarerro { get; set;}

	}
}
