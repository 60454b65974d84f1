/*
 * Maps one row of public.manifesto_composicao, which holds a 13-part composite key and no other
 * column, so a row exists only to link one manifest to one document; adding or removing a link is
 * an insert or delete of the whole key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades
{
	/// <summary>
	/// A document carried by a manifest: the manifest's key followed by the document's
	/// (tipodocumento and the *documento fields).
	/// </summary>
	[Table("manifesto_composicao", Schema = "public")]
	public class manifesto_composicao
	{
		/// <summary>
		/// Orders 0 to 6 repeat the key of manifesto in the same order, so the first seven values
		/// of a row can be passed to Find on manifesto to reach its manifest.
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

		/// <summary>
		/// The document's part of the key has no grupo or empresa of its own; it shares the
		/// manifest's, so a linked document always has the manifest's group and company.
		/// </summary>
		[Key]
		[Column(Order = 7)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int tipodocumento { get; set;}

		[Key]
		[Column(Order = 8)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int filialdocumento { get; set;}

		[Key]
		[Column(Order = 9)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int unidadedocumento { get; set;}

		[Key]
		[Column(Order = 10)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int diferenciadornumerodocumento { get; set;}

		[Key]
		[Column(Order = 11)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int seriedocumento { get; set;}

		[Key]
		[Column(Order = 12)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public int numerodocumento { get; set;}

	}
}
