/*
 * Maps one row of public.notafiscalsimples and builds it from a pre_notafiscalsimples. Both public
 * Transforma methods run the private CopiarPre on the same instance, which copies the shared
 * fields and stamps dtinc; the internal-fuelling variant then adds marcador and
 * quantidadetotalcombustivel. Neither sets sequencia, so the caller must give it a value after the
 * transform and before saving, and each field the copy skips keeps whatever the instance already
 * held.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A simple invoice (30 toll, 31 internal fuelling). The key is grupo, empresa, filial,
	/// unidade, diferenciadorsequencia, sequencia, in that order for Find.
	/// </summary>
	[Table("notafiscalsimples", Schema = "public")]
	public class notafiscalsimples
	{
		/// <summary>
		/// The six key parts have DatabaseGenerated None, so none is filled on insert; the
		/// transforms fill five of them and leave sequencia to the caller.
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

		public Nullable<int> tipodocumento { get; set;}

		public Nullable<int> tipoinclusao { get; set;}

		public Nullable<int> tiponotafiscal { get; set;}

		public Nullable<int> semaforo { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string fornecedor { get; set;}

		/// <summary>
		/// numero is nullable both here and in the pre-invoice, so it is copied as null when the
		/// pre-invoice has none; it is not part of the key.
		/// </summary>
		public Nullable<int> numero { get; set;}

		public Nullable<DateTime> dtemissao { get; set;}

		public Nullable<DateTime> dtentrada { get; set;}

		public Nullable<DateTime> dtvencimento { get; set;}

		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string veiculo { get; set;}

		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string cavalo { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string motorista { get; set;}

		public Nullable<int> tipofrota { get; set;}

		public Nullable<int> empresalocado { get; set;}

		public Nullable<int> filiallocado { get; set;}

		public Nullable<int> unidadelocado { get; set;}

		public Nullable<int> filialproprietaria { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigoveiculo { get; set;}

		[StringLength(5, ErrorMessage="O tamanho máximo são 5 caracteres.")]
		public string atividadeveiculo { get; set;}

		public Nullable<int> condicaopagamento { get; set;}

		public Nullable<int> formapagamento { get; set;}

		public Nullable<int> formapagamento1 { get; set;}

		public Nullable<int> tipotitulo { get; set;}

		public Nullable<int> moedautilizada { get; set;}

		public Nullable<decimal> valortotal { get; set;}

		public Nullable<decimal> valordesconto { get; set;}

		public Nullable<decimal> valorapagar { get; set;}

		public Nullable<decimal> valorentrada { get; set;}

		public Nullable<int> diascarencia { get; set;}

		public Nullable<int> numeroparcelas { get; set;}

		public Nullable<int> diasentreparcelas { get; set;}

		public Nullable<int> gerarparcela { get; set;}

		public Nullable<int> alterarparcelasmanualmente { get; set;}

		public Nullable<int> alterarcontabilizacaomanualmente { get; set;}

		public Nullable<int> vincularnotafiscalentrada { get; set;}

		public Nullable<int> pedagioimportadoedi { get; set;}

		public Nullable<int> custoveiculo { get; set;}

		public Nullable<int> marcador { get; set;}

		public Nullable<decimal> marcadoranterior { get; set;}

		public Nullable<decimal> diferencamarcador { get; set;}

		public Nullable<decimal> marcadoranteriorrefrigeracao { get; set;}

		public Nullable<decimal> diferencamarcadorrefrigeracao { get; set;}

		public Nullable<decimal> mediaconsumofabrica { get; set;}

		public Nullable<decimal> mediaconsumofabricarefrigeracao { get; set;}

		public Nullable<decimal> quantidadetotalcombustivel { get; set;}

		public Nullable<decimal> mediaconsumo { get; set;}

		public Nullable<decimal> mediaconsumorefrigeracao { get; set;}

		public Nullable<int> codigousuario { get; set;}

		public Nullable<int> usuarioemissor { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		/// <summary>
		/// Fills this invoice of internal fuelling from the pre-invoice: its key (without
		/// sequencia), supplier, vehicle, dates, values, odometer and fuel quantity. Returns this.
		/// </summary>
		public notafiscalsimples TransformaPreEmNotaFiscalSimplesAbastecInt(pre_notafiscalsimples pPre)
		{
			// CopiarPre runs first; the two lines after it set only fields it does not touch, so
			// neither overwrites the shared copy.
			CopiarPre(pPre);
			marcador = pPre.marcador;
			quantidadetotalcombustivel = pPre.quantidadetotalcombustivel;
			// Returning this lets the caller fill and use the instance in one expression; no new
			// object is created.
			return this;
		}

		/// <summary>
		/// Fills this toll invoice from the pre-invoice: its key (without sequencia), supplier,
		/// vehicle, dates and values. Returns this.
		/// </summary>
		public notafiscalsimples TransformaPreEmNotaFiscalSimplesPedagio(pre_notafiscalsimples pPre)
		{
			// The toll variant takes only the shared copy, so marcador and
			// quantidadetotalcombustivel keep their prior values, which are null on a new
			// instance.
			CopiarPre(pPre);
			return this;
		}

		/// <summary>
		/// What both kinds take from the pre-invoice; dtinc is the time of the copy.
		/// </summary>
		private void CopiarPre(pre_notafiscalsimples pPre)
		{
			// Key parts come first and sequencia is skipped. tiponotafiscal, tipoinclusao, cavalo,
			// atividadeveiculo, formapagamento1, tipotitulo, valorentrada, the instalment fields,
			// the marcadoranterior and diferencamarcador fields and the mediaconsumo fields are
			// never assigned here.
			grupo = pPre.grupo;
			empresa = pPre.empresa;
			filial = pPre.filial;
			unidade = pPre.unidade;
			diferenciadorsequencia = pPre.diferenciadorsequencia;
			tipodocumento = pPre.tipodocumento;
			semaforo = pPre.semaforo;
			fornecedor = pPre.fornecedor;
			numero = pPre.numero;
			// The pre-invoice's dtemissao is a non-nullable DateTime, so after this line dtemissao
			// here is never null; dtentrada and dtvencimento may still be.
			dtemissao = pPre.dtemissao;
			dtentrada = pPre.dtentrada;
			dtvencimento = pPre.dtvencimento;
			veiculo = pPre.veiculo;
			motorista = pPre.motorista;
			tipofrota = pPre.tipofrota;
			empresalocado = pPre.empresalocado;
			filiallocado = pPre.filiallocado;
			unidadelocado = pPre.unidadelocado;
			filialproprietaria = pPre.filialproprietaria;
			cnpjcpfcodigoveiculo = pPre.cnpjcpfcodigoveiculo;
			condicaopagamento = pPre.condicaopagamento;
			formapagamento = pPre.formapagamento;
			moedautilizada = pPre.moedautilizada;
			// The amounts are copied as given; valorapagar is not recomputed from valortotal and
			// valordesconto.
			valortotal = pPre.valortotal;
			valordesconto = pPre.valordesconto;
			valorapagar = pPre.valorapagar;
			codigousuario = pPre.codigousuario;
			usuarioemissor = pPre.usuarioemissor;
			// Formatting DateTime.Now to whole seconds and parsing it back drops the fraction, so
			// 10:15:30.742 is stored as 10:15:30. The time is local rather than UTC and is read on
			// each call.
			dtinc = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		}

	}
}
