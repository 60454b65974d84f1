/*
 * Maps the public.editipo table, keyed by grupo, empresa and codigo, all set by the application.
 * The same three values begin the key of editipo_registro_campo, so rows there can be matched to a
 * row here by those values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	[Table("editipo", Schema = "public")]
	public class editipo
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
		public int codigo { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		public Nullable<DateTime> dtalt { get; set;}

		[StringLength(5, ErrorMessage="O tamanho máximo são 5 caracteres.")]
		public string tipo { get; set;}

		[StringLength(150, ErrorMessage="O tamanho máximo são 150 caracteres.")]
		public string descricao { get; set;}

		[StringLength(5, ErrorMessage="O tamanho máximo são 5 caracteres.")]
		public string versao { get; set;}

		public Nullable<DateTime> dtversao { get; set;}

		public Nullable<int> ativoinativo { get; set;}

		public string observacao { get; set;}

		public string nomefuncaoconverter { get; set;}

		/// <summary>
		/// This and arquivoestruturado are non-nullable ints, so the Required check passes even
		/// when they are left at 0.
		/// </summary>
		[Required(ErrorMessage="O campo numeroenderecocamposeparado não foi definido.")]
		public int numeroenderecocamposeparado { get; set;}

		public Nullable<int> estruturadados { get; set;}

		[StringLength(10, ErrorMessage="O tamanho máximo são 10 caracteres.")]
		public string delimitadorvalores { get; set;}

		[Required(ErrorMessage="O campo arquivoestruturado não foi definido.")]
		public int arquivoestruturado { get; set;}

		public Nullable<DateTime> dtinativo { get; set;}

		/// <summary>
		/// Nullable long, so a row may have no value here, and Entity Framework then writes NULL to
		/// the column.
		/// </summary>
		public Nullable<long> sequenciaediexportacao { get; set;}

	}
}
