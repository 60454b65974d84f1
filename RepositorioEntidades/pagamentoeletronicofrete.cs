/*
 * Maps one row of public.pagamentoeletronicofrete: a three-part key supplied by the application,
 * the required filial and unidade, status and inclusion columns, and a numerociot of up to 20
 * characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// An electronic freight payment contract (PEF). The key is grupo, empresa, sequencia.
	/// </summary>
	[Table("pagamentoeletronicofrete", Schema = "public")]
	public class pagamentoeletronicofrete
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int grupo { get; set;}

		[Key]
		[Column(Order = 1)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int empresa { get; set;}

		/// <summary>
		/// sequencia is a long, unlike the int key parts, so a lookup by key must pass a long for
		/// this part or the key types will not match.
		/// </summary>
		[Key]
		[Column(Order = 2)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public long sequencia { get; set;}

		[Required(ErrorMessage="O campo filial não foi definido.")]
		public int filial { get; set;}

		[Required(ErrorMessage="O campo unidade não foi definido.")]
		public int unidade { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		public Nullable<int> situacao { get; set;}

		public Nullable<int> semaforo { get; set;}

		[Required(ErrorMessage="O campo tipoinclusao não foi definido.")]
		public int tipoinclusao { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string numerociot { get; set;}

	}
}
