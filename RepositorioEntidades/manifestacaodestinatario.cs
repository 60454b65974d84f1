/*
 * Maps one row of public.manifestacaodestinatario, keyed by a single sequencia that the
 * application sets, tying a group and company to an access key of up to 44 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A recipient manifestation of an NF-e. Find takes sequencia.
	/// </summary>
	[Table("manifestacaodestinatario", Schema = "public")]
	public class manifestacaodestinatario
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int sequencia { get; set;}

		[Required(ErrorMessage="O campo grupo não foi definido.")]
		public int grupo { get; set;}

		[Required(ErrorMessage="O campo empresa não foi definido.")]
		public int empresa { get; set;}

		/// <summary>
		/// StringLength caps chaveacesso at 44 characters; a null value passes this check.
		/// </summary>
		[StringLength(44, ErrorMessage="O tamanho máximo são 44 caracteres.")]
		public string chaveacesso { get; set;}

	}
}
