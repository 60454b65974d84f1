/*
 * Maps the public.veiculo table to an entity keyed only by placa, with length limits on the text
 * columns and nullable numeric codes and consumption averages.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A vehicle, known by its plate. rebocado is the plate of the vehicle that tows it.
	/// </summary>
	[Table("veiculo", Schema = "public")]
	public class veiculo
	{
		/// <summary>
		/// Not generated by the database, so the caller must set the plate before adding; two
		/// vehicles with the same placa collide on the key.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string placa { get; set;}

		[StringLength(5, ErrorMessage="O tamanho máximo são 5 caracteres.")]
		public string tipoveiculo { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string proprietario { get; set;}

		public Nullable<int> filial { get; set;}

		public Nullable<int> empresalocado { get; set;}

		public Nullable<int> filiallocado { get; set;}

		public Nullable<int> unidadelocado { get; set;}

		public Nullable<int> centrocusto { get; set;}

		public Nullable<int> tipofrota { get; set;}

		[StringLength(5, ErrorMessage="O tamanho máximo são 5 caracteres.")]
		public string atividadeveiculo { get; set;}

		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string rebocado { get; set;}

		/// <summary>
		/// Nullable decimals, so an unknown factory average stays null rather than becoming 0.
		/// </summary>
		public Nullable<decimal> mediaconsumofabrica { get; set;}

		public Nullable<decimal> mediaconsumofabricarefrigeracao { get; set;}

	}
}
