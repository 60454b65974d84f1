/*
 * Maps the public.editipo_registro_campo table with a five-part composite key. The key starts with
 * the grupo, empresa and codigo that also key editipo, followed by numerocampo and sequencia. The
 * application supplies all key values. Lookups by key take the values in Column Order, from grupo
 * to sequencia.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	[Table("editipo_registro_campo", Schema = "public")]
	public class editipo_registro_campo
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

		[Key]
		[Column(Order = 3)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int numerocampo { get; set;}

		/// <summary>
		/// Two rows may share grupo, empresa, codigo and numerocampo as long as sequencia differs.
		/// </summary>
		[Key]
		[Column(Order = 4)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int sequencia { get; set;}

		public Nullable<DateTime> dtinc { get; set;}

		public Nullable<DateTime> dtalt { get; set;}

		[StringLength(50, ErrorMessage="O tamanho máximo são 50 caracteres.")]
		public string descricao { get; set;}

		public Nullable<int> tamanho { get; set;}

		public Nullable<int> posicaoinicial { get; set;}

		public Nullable<int> posicaofinal { get; set;}

		[StringLength(30, ErrorMessage="O tamanho máximo são 30 caracteres.")]
		public string tipocampo { get; set;}

		public Nullable<int> obrigatorio { get; set;}

		public string observacao { get; set;}

		[StringLength(50, ErrorMessage="O tamanho máximo são 50 caracteres.")]
		public string coluna { get; set;}

		/// <summary>
		/// This string column and the int tipocamposql below are separate mapped columns, and both
		/// are read and written. Only the int one is marked Required.
		/// </summary>
		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string tipocamposql_old { get; set;}

		public Nullable<int> tamanhosql { get; set;}

		public Nullable<int> precisaonumerica { get; set;}

		public Nullable<int> precisaodecimal { get; set;}

		[StringLength(25, ErrorMessage="O tamanho máximo são 25 caracteres.")]
		public string mascara { get; set;}

		[Required(ErrorMessage="O campo tipocamposql não foi definido.")]
		public int tipocamposql { get; set;}

		/// <summary>
		/// Non-nullable int, so it maps to a NOT NULL column and holds 0 when unset.
		/// </summary>
		[Required(ErrorMessage="O campo identificadorregistro não foi definido.")]
		public int identificadorregistro { get; set;}

		public Nullable<int> tipodecimal { get; set;}

	}
}
