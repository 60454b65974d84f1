/*
 * Maps one row of public.pre_notafiscalsimples, the staging record that notafiscalsimples copies
 * from through its Transforma methods. Only id is the key; grupo, empresa, filial, unidade and
 * diferenciadorsequencia are plain columns here, but they become key parts of the
 * notafiscalsimples built from this row.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A simple invoice waiting to be processed (status 1; 2 processed, 3 refused with its
	/// pre_notafiscalsimples_erro rows). The key id comes from the sequence
	/// public.pre_notafiscalsimples_seq.
	/// </summary>
	[Table("pre_notafiscalsimples", Schema = "public")]
	public class pre_notafiscalsimples
	{
		/// <summary>
		/// DatabaseGenerated None means the store does not assign id on insert; the caller must
		/// take a value and set it before adding the row.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int id { get; set;}

		public int grupo { get; set;}

		public int empresa { get; set;}

		public int filial { get; set;}

		public int unidade { get; set;}

		public int diferenciadorsequencia { get; set;}

		public Nullable<int> tipodocumento { get; set;}

		public Nullable<int> status { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string fornecedor { get; set;}

		public Nullable<int> numero { get; set;}

		/// <summary>
		/// dtemissao is the only non-nullable date here. A row built without it carries
		/// DateTime.MinValue, and that value is copied into the final invoice.
		/// </summary>
		public DateTime dtemissao { get; set;}

		public Nullable<DateTime> dtentrada { get; set;}

		public Nullable<DateTime> dtvencimento { get; set;}

		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string veiculo { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string motorista { get; set;}

		public Nullable<int> tipofrota { get; set;}

		public Nullable<int> empresalocado { get; set;}

		public Nullable<int> filiallocado { get; set;}

		public Nullable<int> unidadelocado { get; set;}

		public Nullable<int> filialproprietaria { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigoveiculo { get; set;}

		public Nullable<int> condicaopagamento { get; set;}

		public Nullable<int> formapagamento { get; set;}

		public Nullable<int> moedautilizada { get; set;}

		public Nullable<decimal> valortotal { get; set;}

		public Nullable<decimal> valordesconto { get; set;}

		public Nullable<decimal> valorapagar { get; set;}

		/// <summary>
		/// The vehicle's odometer at the fuelling.
		/// </summary>
		public Nullable<int> marcador { get; set;}

		/// <summary>
		/// quantidadetotalcombustivel and marcador are copied only by the internal-fuelling
		/// transform, not the toll one.
		/// </summary>
		public Nullable<decimal> quantidadetotalcombustivel { get; set;}

		public Nullable<int> semaforo { get; set;}

		public Nullable<int> codigousuario { get; set;}

		public Nullable<int> usuarioemissor { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		/// <summary>
		/// dtprocessado is not copied by CopiarPre, so it lives only on this staging row.
		/// </summary>
		public Nullable<DateTime> dtprocessado { get; set;}

	}
}
