/*
 * Maps one row of public.unidade_configuracao, one per unit. It holds three groups of nullable
 * columns: the hbsis columns, the multicte columns and the email columns, each group with its own
 * importacaoautomatica and usuarioinclusaodocumento.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// Per-unit settings of the CT-e import from Unidocs (hbsis), MultiCTe (multicte) and
	/// e-mail. The key is grupo, empresa, filial, unidade.
	/// </summary>
	[Table("unidade_configuracao", Schema = "public")]
	public class unidade_configuracao
	{
		/// <summary>
		/// The key order is the same as the first four parts of unidade_parametro's key, without
		/// tipodocumento.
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

		public Nullable<int> importacaoautomaticahbsis { get; set;}

		public Nullable<int> ambienteemissaohbsis { get; set;}

		public Nullable<int> consultardataespecificahbsis { get; set;}

		/// <summary>
		/// The specific-date columns are nullable and separate from their consultardataespecifica
		/// flags; nothing here keeps a flag and its date consistent.
		/// </summary>
		public Nullable<DateTime> dtdataespecificahbsis { get; set;}

		[StringLength(255, ErrorMessage="O tamanho máximo são 255 caracteres.")]
		public string idsessaohbsis { get; set;}

		[StringLength(100, ErrorMessage="O tamanho máximo são 100 caracteres.")]
		public string senhaautenticacaohbsis { get; set;}

		public Nullable<int> somentedocumentonaoconsultadohbsis { get; set;}

		public Nullable<int> usuarioinclusaodocumentohbsis { get; set;}

		public Nullable<int> importacaoautomaticamulticte { get; set;}

		public Nullable<int> ambienteemissaomulticte { get; set;}

		public Nullable<int> consultardataespecificamulticte { get; set;}

		public Nullable<DateTime> dtdataespecificamulticte { get; set;}

		/// <summary>
		/// tokenmulticte has no StringLength, unlike idsessaohbsis and senhaautenticacaohbsis, so
		/// validation puts no length cap on it.
		/// </summary>
		public string tokenmulticte { get; set;}

		public Nullable<int> usuarioinclusaodocumentomulticte { get; set;}

		public Nullable<int> importacaoautomaticaemail { get; set;}

		public Nullable<int> usuarioinclusaodocumentoemail { get; set;}

	}
}
