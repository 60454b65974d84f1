/*
 * Maps one service log entry in the manutencao schema: which service wrote it, when, its type,
 * routine, message and context. Optional columns name the document and the computer involved.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	[Table("logservico", Schema = "manutencao")]
	public class logservico
	{
		/// <summary>
		/// sequencia is not generated by the database, so callers must supply it before saving.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public long sequencia { get; set;}

		public int codigoservico { get; set;}

		public DateTime datahora { get; set;}

		public int tipolog { get; set;}

		public string rotina { get; set;}

		public string mensagem { get; set;}

		public string contexto { get; set;}

		public Nullable<int> tipodocumento { get; set;}

		public Nullable<int> grupo { get; set;}

		public Nullable<int> empresa { get; set;}

		public Nullable<int> filial { get; set;}

		public Nullable<int> unidade { get; set;}

		public Nullable<int> diferenciadornumero { get; set;}

		public Nullable<int> serie { get; set;}

		public Nullable<long> numerosequencia { get; set;}

		/// <summary>
		/// cnpjcpfcodigoemissor allows 14 characters here, fewer than the 20 allowed for the same
		/// name in filaxmldistribuicao.
		/// </summary>
		[StringLength(14, ErrorMessage="O tamanho máximo são 14 caracteres.")]
		public string cnpjcpfcodigoemissor { get; set;}

		public Nullable<DateTime> dtemissao { get; set;}

		[StringLength(44, ErrorMessage="O tamanho máximo são 44 caracteres.")]
		public string chaveacesso { get; set;}

		public string computador { get; set;}

	}
}
