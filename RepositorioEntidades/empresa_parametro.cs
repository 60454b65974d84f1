using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// The parameters of a company for one kind: the key is grupo, empresa, then a document type
	/// (30, 31) or a general parameter code (enuparametro_geral), in that order for Find.
	/// </summary>
	[Table("empresa_parametro", Schema = "public")]
	public class empresa_parametro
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
		public int tipodocumento { get; set;}

		public Nullable<int> buscarmotorista { get; set;}

		public Nullable<int> utilizarcentrocustoedictf { get; set;}

		public Nullable<int> tipoabastecimentofrotaterceiro { get; set;}

		public Nullable<int> vincularnotafiscalentrada { get; set;}

		public Nullable<int> reduzido1 { get; set;}

		public Nullable<int> definicaotacequiparado { get; set;}

	}
}
