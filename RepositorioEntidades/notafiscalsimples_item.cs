/*
 * Maps one row of public.notafiscalsimples_item and builds it from a pre_notafiscalsimples_item.
 * Both public Transforma methods call the private CopiarPreItem on the same instance and return
 * it; the internal-fuelling variant then also copies the pump and its meter reading. The invoice's
 * sequencia is never set here, so the caller must give each item the sequencia of its invoice
 * before saving.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// An item of a notafiscalsimples: the invoice's key, then sequenciaitem.
	/// </summary>
	[Table("notafiscalsimples_item", Schema = "public")]
	public class notafiscalsimples_item
	{
		/// <summary>
		/// Orders 0 to 5 repeat the notafiscalsimples key in the same order, and sequenciaitem at
		/// order 6 tells apart the items of one invoice.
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
		public int diferenciadorsequencia { get; set;}

		[Key]
		[Column(Order = 5)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int sequencia { get; set;}

		[Key]
		[Column(Order = 6)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int sequenciaitem { get; set;}

		public Nullable<int> tipo { get; set;}

		public Nullable<int> produto { get; set;}

		public Nullable<int> grupoproduto { get; set;}

		public Nullable<int> subgrupoproduto { get; set;}

		public Nullable<int> basepara { get; set;}

		public Nullable<int> reduzido { get; set;}

		public Nullable<int> centrocusto { get; set;}

		public Nullable<int> ratearcentrocusto { get; set;}

		public Nullable<int> compoesomentecustoacertoviagem { get; set;}

		public Nullable<int> tipocombustivel { get; set;}

		public Nullable<int> combustivelrefrigeracaopara { get; set;}

		[StringLength(255, ErrorMessage="O tamanho máximo são 255 caracteres.")]
		public string complementodescricaoproduto { get; set;}

		public Nullable<decimal> quantidade { get; set;}

		public Nullable<decimal> valorunitario { get; set;}

		public Nullable<decimal> valortotal { get; set;}

		public Nullable<decimal> valordesconto { get; set;}

		public Nullable<decimal> valorunitariomoedautilizada { get; set;}

		public Nullable<decimal> valortotalmoedautilizada { get; set;}

		public Nullable<decimal> valordescontomoedautilizada { get; set;}

		public Nullable<decimal> valortotalcustomedio { get; set;}

		public Nullable<int> bombacombustivel { get; set;}

		public Nullable<decimal> marcadorbombacombustivel { get; set;}

		/// <summary>
		/// Fills this item of internal fuelling from the pre-invoice's item: its key (without
		/// sequencia), product, account, cost centre, values and fuel pump. Returns this.
		/// </summary>
		public notafiscalsimples_item TransformaPreItemEmNotaFiscalSimplesItemAbastecInterno(pre_notafiscalsimples_item pPreItem)
		{
			// The shared copy runs before the pump fields, which CopiarPreItem does not touch.
			CopiarPreItem(pPreItem);
			bombacombustivel = pPreItem.bombacombustivel;
			marcadorbombacombustivel = pPreItem.marcadorbombacombustivel;
			return this;
		}

		/// <summary>
		/// Fills this toll item from the pre-invoice's item: its key (without sequencia), product,
		/// account, cost centre and values. Returns this.
		/// </summary>
		public notafiscalsimples_item TransformaPreItemEmNotaFiscalSimplesItemPedagio(pre_notafiscalsimples_item pPreItem)
		{
			// The toll variant leaves bombacombustivel and marcadorbombacombustivel at their prior
			// values, which are null on a new instance.
			CopiarPreItem(pPreItem);
			return this;
		}

		/// <summary>
		/// sequencia is skipped, and sequenciaitem is taken from the pre-item, so items keep their
		/// numbering. The pre-item's idnota has no field here, so the item keeps no link to its
		/// pre-invoice. tipo, ratearcentrocusto, compoesomentecustoacertoviagem,
		/// combustivelrefrigeracaopara, valortotalcustomedio and the moedautilizada values are
		/// never assigned.
		/// </summary>
		private void CopiarPreItem(pre_notafiscalsimples_item pPreItem)
		{
			grupo = pPreItem.grupo;
			empresa = pPreItem.empresa;
			filial = pPreItem.filial;
			unidade = pPreItem.unidade;
			diferenciadorsequencia = pPreItem.diferenciadorsequencia;
			sequenciaitem = pPreItem.sequenciaitem;
			produto = pPreItem.produto;
			grupoproduto = pPreItem.grupoproduto;
			subgrupoproduto = pPreItem.subgrupoproduto;
			basepara = pPreItem.basepara;
			reduzido = pPreItem.reduzido;
			centrocusto = pPreItem.centrocusto;
			tipocombustivel = pPreItem.tipocombustivel;
			complementodescricaoproduto = pPreItem.complementodescricaoproduto;
			// quantidade, valorunitario and valortotal are copied separately; valortotal is not
			// recomputed as quantity times unit price.
			quantidade = pPreItem.quantidade;
			valorunitario = pPreItem.valorunitario;
			valortotal = pPreItem.valortotal;
			valordesconto = pPreItem.valordesconto;
		}

	}
}
