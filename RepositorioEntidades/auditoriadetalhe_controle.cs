using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// The detailed-audit control row of a table: ativo (its changes are audited and detailed),
	/// modificado (its audit trigger must be applied again), ultimasequencia (the last raw audit
	/// row of the table already turned into detail rows).
	/// </summary>
	[Table("auditoriadetalhe_controle", Schema = "public")]
	public class auditoriadetalhe_controle
	{
		[Key]
		[Column(Order = 0)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		[StringLength(100, ErrorMessage="O tamanho máximo são 100 caracteres.")]
		public string tabela { get; set;}

		public long ultimasequencia { get; set;}

		public bool modificado { get; set;}

		public bool ativo { get; set;}

	}
}
