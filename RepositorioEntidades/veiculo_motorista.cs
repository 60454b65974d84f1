/*
 * Maps public.veiculo_motorista with a four-part caller-set key in the order grupo, empresa,
 * veiculo, cnpjcpfcodigo, so a given driver appears at most once per vehicle within a grupo and
 * empresa.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A driver of a vehicle; padrao 1 marks the default one.
	/// </summary>
	[Table("veiculo_motorista", Schema = "public")]
	public class veiculo_motorista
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
		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string veiculo { get; set;}

		[Key]
		[Column(Order = 3)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigo { get; set;}

		/// <summary>
		/// Not part of the key and nullable, so a row may leave the default flag unset.
		/// </summary>
		public Nullable<int> padrao { get; set;}

	}
}
