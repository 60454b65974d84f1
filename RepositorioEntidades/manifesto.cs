/*
 * Maps one row of public.manifesto: seven key columns in Column order, all supplied by the
 * application, then dates, the vehicle set, the driver, the payment mode and the optional key of a
 * charter. The validation attributes cap string lengths and mark the integers that must be
 * present.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A cargo manifest. Find takes grupo, empresa, filial, unidade, diferenciadornumero, serie,
	/// numero; a numero above 1,000,000 is provisional. The *afretamento fields give the key of
	/// its charter (afretamento).
	/// </summary>
	[Table("manifesto", Schema = "public")]
	public class manifesto
	{
		/// <summary>
		/// DatabaseGenerated None on every key part means nothing is generated on insert, so the
		/// caller must set all seven parts. Two rows that differ in any one part are distinct
		/// manifests.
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
		public int serie { get; set;}

		[Key]
		[Column(Order = 6)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int numero { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		public Nullable<DateTime> dtemissao { get; set;}

		public Nullable<DateTime> dtcancelamento { get; set;}

		public Nullable<int> codigousuario { get; set;}

		public Nullable<int> semaforo { get; set;}

		/// <summary>
		/// Required cannot fail on a non-nullable int: a tipoinclusao that is never set stays 0 and
		/// passes validation.
		/// </summary>
		[Required(ErrorMessage="O campo tipoinclusao não foi definido.")]
		public int tipoinclusao { get; set;}

		/// <summary>
		/// veiculo and carreta1 to carreta3 each hold at most 7 characters; null passes
		/// StringLength, so unused slots can stay null.
		/// </summary>
		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string veiculo { get; set;}

		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string carreta1 { get; set;}

		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string carreta2 { get; set;}

		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string carreta3 { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string motorista { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigoveiculo { get; set;}

		/// <summary>
		/// The transport modality of the manifest (compared with enuModalidadeTransporteManifesto
		/// and enuTipoModalMDFe values).
		/// </summary>
		[Required(ErrorMessage="O campo pagamentoeletronicofrete não foi definido.")]
		public int pagamentoeletronicofrete { get; set;}

		public Nullable<int> trajeto { get; set;}

		public Nullable<int> administradorapef { get; set;}

		public Nullable<int> codigoadministradorapef { get; set;}

		/// <summary>
		/// Each of the four charter fields is nullable on its own. Nothing in this class forces
		/// them to be set or cleared together, so a reader building the charter's key should check
		/// every one of them.
		/// </summary>
		public Nullable<int> filialafretamento { get; set;}

		public Nullable<int> unidadeafretamento { get; set;}

		public Nullable<int> diferenciadornumeroafretamento { get; set;}

		public Nullable<int> numeroafretamento { get; set;}

	}
}
