/*
 * Maps one row of public.unidade_idee_embarcador. Each row is only its key, so a unit lists
 * several shippers by holding one row per cnpjembarcador.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// The shippers (cnpjembarcador) whose issued CT-e a unit imports from Unidocs.
	/// </summary>
	[Table("unidade_idee_embarcador", Schema = "public")]
	public class unidade_idee_embarcador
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
		/// cnpjembarcador is a text key part of at most 14 characters, so the same code written
		/// with different formatting forms a second row.
		/// </summary>
		[Key]
		[Column(Order = 4)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(14, ErrorMessage="O tamanho máximo são 14 caracteres.")]
		public string cnpjembarcador { get; set;}

	}
}
