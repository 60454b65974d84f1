/*
 * Maps one row of public.pre_notafiscalsimples_item, the staging item that notafiscalsimples_item
 * copies from. Its key joins it to the pre-invoice through idnota, while grupo through
 * diferenciadorsequencia are plain columns here that become key parts of the final item.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// An item of a pre_notafiscalsimples. The key is idnota (the pre-invoice's id) then
	/// sequenciaitem.
	/// </summary>
	[Table("pre_notafiscalsimples_item", Schema = "public")]
	public class pre_notafiscalsimples_item
	{
		/// <summary>
		/// Both key parts are set by the caller. sequenciaitem is copied unchanged into the final
		/// item, so it must be unique within one idnota.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int idnota { get; set;}

		[Key]
		[Column(Order = 1)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int sequenciaitem { get; set;}

		public int grupo { get; set;}

		public int empresa { get; set;}

		public int filial { get; set;}

		public int unidade { get; set;}

		public int diferenciadorsequencia { get; set;}

		public Nullable<int> produto { get; set;}

		public Nullable<int> grupoproduto { get; set;}

		public Nullable<int> subgrupoproduto { get; set;}

		public Nullable<int> basepara { get; set;}

		public Nullable<int> reduzido { get; set;}

		public Nullable<int> centrocusto { get; set;}

		public Nullable<int> tipocombustivel { get; set;}

		[StringLength(255, ErrorMessage="O tamanho máximo são 255 caracteres.")]
		public string complementodescricaoproduto { get; set;}

		public Nullable<decimal> quantidade { get; set;}

		public Nullable<decimal> valorunitario { get; set;}

		public Nullable<decimal> valortotal { get; set;}

		public Nullable<decimal> valordesconto { get; set;}

		/// <summary>
		/// The fuel pump of an internal fuelling, and its meter reading.
		/// </summary>
		public Nullable<int> bombacombustivel { get; set;}

		public Nullable<decimal> marcadorbombacombustivel { get; set;}

		/// <summary>
		/// dtinc is not copied by CopiarPreItem, and the final item has no such field.
		/// </summary>
		public Nullable<DateTime> dtinc { get; set;}

	}
}
