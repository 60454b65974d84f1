/*
 * Maps one row of the public.documentoeletronicoeventoregistrado table to an Entity Framework
 * entity keyed by a single long column. The database does not generate the key, so the caller must
 * assign sequencia before inserting. Nullable<T> properties map to nullable columns. Plain int and
 * short properties always hold a value, which is 0 if never assigned.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	[Table("documentoeletronicoeventoregistrado", Schema = "public")]
	public class documentoeletronicoeventoregistrado
	{
		/// <summary>
		/// With DatabaseGeneratedOption.None, two entities saved with the same sequencia collide on
		/// the primary key, and nothing in this class chooses the next number.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public long sequencia { get; set;}

		public Nullable<short> sequenciaevento { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		public Nullable<DateTime> dtalt { get; set;}

		public int codigousuario { get; set;}

		public int tipodocumento { get; set;}

		public int grupodocumento { get; set;}

		public int empresadocumento { get; set;}

		public int filialdocumento { get; set;}

		public int unidadedocumento { get; set;}

		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigoemissordocumento { get; set;}

		public Nullable<DateTime> dtemissaodocumento { get; set;}

		public Nullable<int> diferenciadornumerodocumento { get; set;}

		public Nullable<int> seriedocumento { get; set;}

		public int numerosequenciadocumento { get; set;}

		public Nullable<int> documentoeletronicoevento { get; set;}

		[StringLength(255, ErrorMessage="O tamanho máximo são 255 caracteres.")]
		public string descricao { get; set;}

		/// <summary>
		/// Required on a non-nullable short is also met by the default 0, so validation does not
		/// notice a value the caller never set. The same holds for ambienteemissao, origem and
		/// tipoinclusao.
		/// </summary>
		[Required(ErrorMessage="O campo situacaoevento não foi definido.")]
		public short situacaoevento { get; set;}

		public Nullable<DateTime> dtregistroevento { get; set;}

		public Nullable<long> numeroprotocolo { get; set;}

		public Nullable<int> codigostatusresposta { get; set;}

		[StringLength(255, ErrorMessage="O tamanho máximo são 255 caracteres.")]
		public string descricaostatusresposta { get; set;}

		[Required(ErrorMessage="O campo ambienteemissao não foi definido.")]
		public int ambienteemissao { get; set;}

		[Required(ErrorMessage="O campo origem não foi definido.")]
		public short origem { get; set;}

		public Nullable<long> numerolote { get; set;}

		public Nullable<int> usuariolote { get; set;}

		[StringLength(54, ErrorMessage="O tamanho máximo são 54 caracteres.")]
		public string idevento { get; set;}

		public Nullable<short> situacaoeventoespecifico { get; set;}

		[StringLength(2, ErrorMessage="O tamanho máximo são 2 caracteres.")]
		public string ufemissordocumento { get; set;}

		[Required(ErrorMessage="O campo tipoinclusao não foi definido.")]
		public int tipoinclusao { get; set;}

	}
}
