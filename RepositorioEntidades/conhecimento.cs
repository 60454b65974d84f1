/*
 * Maps a row of public.conhecimento for Entity Framework: a seven-part key supplied by the caller,
 * who included and issued it and when, and the CT-e access key with the sender and recipient
 * codes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A freight waybill (CT-e). Find takes grupo, empresa, filial, unidade,
	/// diferenciadornumero, serie, numero; a numero above 1,000,000 is provisional.
	/// </summary>
	[Table("conhecimento", Schema = "public")]
	public class conhecimento
	{
		/// <summary>
		/// Column Order gives the position of each key part in Find, so reordering these attributes
		/// changes the argument order Find expects.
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

		public Nullable<int> codigousuario { get; set;}

		public Nullable<int> usuarioemissor { get; set;}

		public Nullable<int> semaforo { get; set;}

		/// <summary>
		/// tipoinclusao is a non-nullable int, so a new object holds 0 here until it is set.
		/// </summary>
		[Required(ErrorMessage="O campo tipoinclusao não foi definido.")]
		public int tipoinclusao { get; set;}

		/// <summary>
		/// The 44-character limit matches the length of a CT-e access key; StringLength rejects
		/// longer values during validation, not shorter ones.
		/// </summary>
		[StringLength(44, ErrorMessage="O tamanho máximo são 44 caracteres.")]
		public string chaveacessocte { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string remetente { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string destinatario { get; set;}

	}
}
