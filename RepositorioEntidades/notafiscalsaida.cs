/*
 * Maps one row of public.notafiscalsaida with an eight-part composite key that mixes integers and
 * one string, plus the non-key columns cnpjcpfcodigo and tipoinclusao.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// An outgoing invoice (NF-e). Find takes grupo, empresa, filial, unidade,
	/// cnpjcpfcodigoemissor, diferenciadornumero, serie, numero.
	/// </summary>
	[Table("notafiscalsaida", Schema = "public")]
	public class notafiscalsaida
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

		[Key]
		[Column(Order = 3)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int unidade { get; set;}

		/// <summary>
		/// The issuer code is a string key part of up to 20 characters. With DatabaseGenerated None
		/// it must be set before insert, and codes that differ only in formatting form different
		/// keys.
		/// </summary>
		[Key]
		[Column(Order = 4)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigoemissor { get; set;}

		[Key]
		[Column(Order = 5)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int diferenciadornumero { get; set;}

		[Key]
		[Column(Order = 6)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int serie { get; set;}

		[Key]
		[Column(Order = 7)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int numero { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigo { get; set;}

		/// <summary>
		/// Required cannot fail on this non-nullable int; tipoinclusao is 0 when never set.
		/// </summary>
		[Required(ErrorMessage="O campo tipoinclusao não foi definido.")]
		public int tipoinclusao { get; set;}

	}
}
