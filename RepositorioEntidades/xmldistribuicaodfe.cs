/*
 * Maps manutencao.xmldistribuicaodfe, whose caller-set composite key is cnpjcpf then nsu, so the
 * same NSU stored twice for one party collides on the key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A raw document read from the tax authority's distribution service. Find takes cnpjcpf,
	/// nsu.
	/// </summary>
	[Table("xmldistribuicaodfe", Schema = "manutencao")]
	public class xmldistribuicaodfe
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(14, ErrorMessage="O tamanho máximo são 14 caracteres.")]
		public string cnpjcpf { get; set;}

		/// <summary>
		/// Held as text of up to 15 characters, so comparisons on it are by string, not by number.
		/// </summary>
		[Key]
		[Column(Order = 1)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(15, ErrorMessage="O tamanho máximo são 15 caracteres.")]
		public string nsu { get; set;}

		[StringLength(60, ErrorMessage="O tamanho máximo são 60 caracteres.")]
		public string nomeschema { get; set;}

		/// <summary>
		/// 44 characters, the length of an NF-e or CT-e access key.
		/// </summary>
		[StringLength(44, ErrorMessage="O tamanho máximo são 44 caracteres.")]
		public string chaveacesso { get; set;}

		[StringLength(10, ErrorMessage="O tamanho máximo são 10 caracteres.")]
		public string versaolayout { get; set;}

		[StringLength(6, ErrorMessage="O tamanho máximo são 6 caracteres.")]
		public string tipoevento { get; set;}

		/// <summary>
		/// No length limit, so the whole document XML fits.
		/// </summary>
		public string conteudoxml { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

	}
}
