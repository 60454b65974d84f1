/*
 * Maps the afretamento table of schema public, keyed by six ints all set by the caller, with two
 * optional values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A charter (load authorisation). Find takes grupo, empresa, filial, unidade,
	/// diferenciadornumero, numero; a numero above 1,000,000 is provisional.
	/// </summary>
	[Table("afretamento", Schema = "public")]
	public class afretamento
	{
		/// <summary>
		/// Each key part carries DatabaseGeneratedOption.None, so the caller must fill all six
		/// before an insert; the database supplies none of them.
		/// </summary>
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

		[Key]
		[Column(Order = 4)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int diferenciadornumero { get; set;}

		[Key]
		[Column(Order = 5)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int numero { get; set;}

		/// <summary>
		/// Both are Nullable, so a charter may have no codigousuario or valorvalepedagio and the
		/// column then holds null.
		/// </summary>
		public Nullable<int> codigousuario { get; set;}

		public Nullable<decimal> valorvalepedagio { get; set;}

	}
}
