/*
 * Maps one row of the coleta table in the public schema to a property bag for data-annotation
 * based mapping and validation, with no behaviour of its own. Seven integers supplied by the
 * caller identify a row. The other columns are nullable values, length-capped strings and
 * non-nullable integers marked Required. Validation through System.ComponentModel.DataAnnotations
 * checks the string caps and the Required members and reports the Portuguese message given in each
 * attribute, while the same StringLength values bound the mapped columns. Several groups of
 * nullable ints repeat part of the key's column pattern under a common suffix, and nothing in the
 * class enforces them as a unit.
 */
namespace Repositorio.Entidades
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    /// <summary>
    /// The Table attribute sets both the table name and the schema, so renaming the class does not
    /// move the mapping. Property names become column names as written, because the Column
    /// attributes here only set Order and never a name.
    /// </summary>
    [Table("coleta", Schema = "public")]
    public class coleta
    {
        /// <summary>
        /// This is the first of seven key parts. Each key property has Key, a Column Order from 0
        /// to 6 and DatabaseGeneratedOption.None, so the database generates none of them and the
        /// caller must set all seven before an insert. The Order values, not the order the
        /// attributes are written in, decide the key column sequence: grupo, empresa, filial,
        /// unidade, diferenciadornumero, serie, numero. An unset part holds 0.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int grupo { get; set; }
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Column(Order = 1)]
        [Key]
        public int empresa { get; set; }
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Key]
        public int filial { get; set; }
        [Key]
        [Column(Order = 3)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int unidade { get; set; }
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Key]
        [Column(Order = 4)]
        public int diferenciadornumero { get; set; }
        [Column(Order = 5)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Key]
        public int serie { get; set; }
        [Column(Order = 6)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Key]
        public int numero { get; set; }
        /// <summary>
        /// Each Nullable&lt;DateTime&gt; maps to a column that accepts null, where null means no
        /// value was stored. None of them has a range or ordering rule, so this class does not
        /// check, for example, that dtalt is later than dtinc or that dtcancelamento is set only
        /// once.
        /// </summary>
        public Nullable<System.DateTime> dtemissao { get; set; }
        public Nullable<System.DateTime> dtinc { get; set; }
        public Nullable<System.DateTime> dtalt { get; set; }
        public Nullable<System.DateTime> dtcancelamento { get; set; }
        public Nullable<int> codigousuario { get; set; }
        public Nullable<int> semaforo { get; set; }
        /// <summary>
        /// StringLength is checked on validation and also gives the column's maximum length. A null
        /// string passes StringLength, so these members are optional as well as bounded. For
        /// example, a 21-character remetente fails with the message given, while null, an empty
        /// string or exactly 20 characters pass. Longer input is reported, never trimmed.
        /// </summary>
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string remetente { get; set; }
        [StringLength(40, ErrorMessage = "O tamanho máximo são 40 caracteres.")]
        public string solicitante { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string fonesolicitante { get; set; }
        [StringLength(5, ErrorMessage = "O tamanho máximo são 5 caracteres.")]
        public string ramalsolicitante { get; set; }
        /// <summary>
        /// destinatariodefinido is stored apart from the destinatario text below it, and no
        /// attribute makes one depend on the other.
        /// </summary>
        public Nullable<int> destinatariodefinido { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string destinatario { get; set; }
        public Nullable<int> pagadorfrete { get; set; }
        public Nullable<System.DateTime> dtcoletar { get; set; }
        public Nullable<System.DateTime> dtencaminhado { get; set; }
        public Nullable<System.DateTime> dtrealizado { get; set; }
        public Nullable<int> numerocontroleformulario { get; set; }
        public Nullable<int> clientesolicitante { get; set; }
        public Nullable<int> condicaopagamento { get; set; }
        [StringLength(65, ErrorMessage = "O tamanho máximo são 65 caracteres.")]
        public string destino { get; set; }
        /// <summary>
        /// quantidade and peso are decimal? with no precision attribute, so the stored scale comes
        /// from the provider's default decimal mapping and not from this class.
        /// </summary>
        public Nullable<decimal> quantidade { get; set; }
        public Nullable<decimal> peso { get; set; }
        [StringLength(7, ErrorMessage = "O tamanho máximo são 7 caracteres.")]
        public string veiculo { get; set; }
        [StringLength(7, ErrorMessage = "O tamanho máximo são 7 caracteres.")]
        public string carreta1 { get; set; }
        [StringLength(7, ErrorMessage = "O tamanho máximo são 7 caracteres.")]
        public string carreta2 { get; set; }
        [StringLength(7, ErrorMessage = "O tamanho máximo são 7 caracteres.")]
        public string carreta3 { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string motorista { get; set; }
        /// <summary>
        /// Unlike most strings here, observacao and observacaoconhecimento have no StringLength, so
        /// validation sets no cap on their length.
        /// </summary>
        public string observacao { get; set; }
        public string observacaoconhecimento { get; set; }
        public Nullable<int> utilizaritens { get; set; }
        public Nullable<int> informarprodutoitem { get; set; }
        public Nullable<int> tipo { get; set; }
        public Nullable<int> situacao { get; set; }
        public Nullable<System.DateTime> hrinicialcoletar { get; set; }
        public Nullable<System.DateTime> hrfinalcoletar { get; set; }
        public Nullable<System.DateTime> hrinicialalmoco { get; set; }
        public Nullable<System.DateTime> hrfinalalmoco { get; set; }
        /// <summary>
        /// Required sits on a non-nullable int, so an instance always has a value for it, 0 by
        /// default. An object built without setting remetenteobrigatorio therefore still has a
        /// value for this check and is written with 0. The same holds for every Required int
        /// further down. Being non-nullable, they map to columns that do not accept null.
        /// </summary>
        [Required(ErrorMessage = "O campo remetenteobrigatorio não foi definido.")]
        public int remetenteobrigatorio { get; set; }
        public Nullable<System.DateTime> dtpassado { get; set; }
        public Nullable<System.DateTime> dtfinalizado { get; set; }
        public Nullable<int> usuariomark { get; set; }
        [Required(ErrorMessage = "O campo faturaremissaodocumento não foi definido.")]
        public int faturaremissaodocumento { get; set; }
        public Nullable<int> usuariomarkmanifesto { get; set; }
        [StringLength(65, ErrorMessage = "O tamanho máximo são 65 caracteres.")]
        public string origem { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string mercadorias { get; set; }
        [StringLength(100, ErrorMessage = "O tamanho máximo são 100 caracteres.")]
        public string containers { get; set; }
        /// <summary>
        /// taracontainers is a separate decimal? with no attribute tying it to the containers text
        /// above.
        /// </summary>
        public Nullable<decimal> taracontainers { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string armador { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string navio { get; set; }
        [StringLength(50, ErrorMessage = "O tamanho máximo são 50 caracteres.")]
        public string numerolacre { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string agente { get; set; }
        [Required(ErrorMessage = "O campo carga não foi definido.")]
        public int carga { get; set; }
        public Nullable<decimal> m3 { get; set; }
        /// <summary>
        /// codigoonu and gruporisco are each capped at 4 characters. A 5-character value fails
        /// validation rather than being cut.
        /// </summary>
        [StringLength(4, ErrorMessage = "O tamanho máximo são 4 caracteres.")]
        public string codigoonu { get; set; }
        [StringLength(4, ErrorMessage = "O tamanho máximo são 4 caracteres.")]
        public string gruporisco { get; set; }
        public Nullable<decimal> quantidadeajudantes { get; set; }
        [Required(ErrorMessage = "O campo utilizarpesobruto não foi definido.")]
        public int utilizarpesobruto { get; set; }
        public Nullable<decimal> quantidadeetiquetas { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string numeropasta { get; set; }
        [Required(ErrorMessage = "O campo operacao não foi definido.")]
        public int operacao { get; set; }
        public Nullable<int> usuarioemissor { get; set; }
        public Nullable<int> trajeto { get; set; }
        [Required(ErrorMessage = "O campo informarnaturezamercadoria não foi definido.")]
        public int informarnaturezamercadoria { get; set; }
        [Required(ErrorMessage = "O campo informarespeciemercadoria não foi definido.")]
        public int informarespeciemercadoria { get; set; }
        [Required(ErrorMessage = "O campo utilizarquantidadecalculofrete não foi definido.")]
        public int utilizarquantidadecalculofrete { get; set; }
        public Nullable<decimal> quantidadecalculofrete { get; set; }
        public Nullable<int> calcularcoleta { get; set; }
        [Required(ErrorMessage = "O campo informarorigem não foi definido.")]
        public int informarorigem { get; set; }
        [Required(ErrorMessage = "O campo informardestino não foi definido.")]
        public int informardestino { get; set; }
        /// <summary>
        /// The four origin and destination codes below are each capped at 3 characters. A
        /// 4-character uforigem, for instance, fails validation. They are plain strings with no
        /// list of allowed values.
        /// </summary>
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string paisorigem { get; set; }
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string uforigem { get; set; }
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string paisdestino { get; set; }
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string ufdestino { get; set; }
        /// <summary>
        /// These six nullable ints follow the key's column names with a cotacaofrete suffix and
        /// leave out serie. They are plain values with no ForeignKey or navigation property, so
        /// setting only some of them is accepted, and this class keeps no rule that all six are set
        /// together.
        /// </summary>
        public Nullable<int> grupocotacaofrete { get; set; }
        public Nullable<int> empresacotacaofrete { get; set; }
        public Nullable<int> filialcotacaofrete { get; set; }
        public Nullable<int> unidadecotacaofrete { get; set; }
        public Nullable<int> diferenciadornumerocotacaofrete { get; set; }
        public Nullable<int> numerocotacaofrete { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string cnpjcpfcodigopagadorfrete { get; set; }
        [Required(ErrorMessage = "O campo digitaritensnotafiscal não foi definido.")]
        public int digitaritensnotafiscal { get; set; }
        /// <summary>
        /// pesobruto, pesoimpureza and pesocubado are stored independently of peso. This class
        /// computes none of them from the others.
        /// </summary>
        public Nullable<decimal> pesobruto { get; set; }
        public Nullable<decimal> pesoimpureza { get; set; }
        public Nullable<decimal> pesocubado { get; set; }
        public Nullable<decimal> valortotalmercadoria { get; set; }
        public Nullable<decimal> valorfretefreteiro { get; set; }
        public Nullable<decimal> quantidadeentregas { get; set; }
        public Nullable<System.DateTime> dtprevisaoentrega { get; set; }
        public Nullable<int> sequencia { get; set; }
        public Nullable<int> filialdestino { get; set; }
        public Nullable<int> unidadedestino { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string consignatario { get; set; }
        [Required(ErrorMessage = "O campo remetenteinscricaoestadualdiferenciada não foi definido.")]
        public int remetenteinscricaoestadualdiferenciada { get; set; }
        [Required(ErrorMessage = "O campo destinatarioinscricaoestadualdiferenciada não foi definido.")]
        public int destinatarioinscricaoestadualdiferenciada { get; set; }
        [Required(ErrorMessage = "O campo consignatarioinscricaoestadualdiferenciada não foi definido.")]
        public int consignatarioinscricaoestadualdiferenciada { get; set; }
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string rota { get; set; }
        public Nullable<int> tipocontainer { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string cnpjcpfcodigoarmador { get; set; }
        public Nullable<int> vinculoarmador { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string cnpjcpfcodigodespachante { get; set; }
        public Nullable<int> vinculodespachante { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string cnpjcpfcodigoagente { get; set; }
        public Nullable<int> vinculoagente { get; set; }
        [StringLength(40, ErrorMessage = "O tamanho máximo são 40 caracteres.")]
        public string numerofatura { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string numerobooking { get; set; }
        [Required(ErrorMessage = "O campo stacking não foi definido.")]
        public int stacking { get; set; }
        [Required(ErrorMessage = "O campo informararmador não foi definido.")]
        public int informararmador { get; set; }
        [Required(ErrorMessage = "O campo informardespachante não foi definido.")]
        public int informardespachante { get; set; }
        [Required(ErrorMessage = "O campo informaragente não foi definido.")]
        public int informaragente { get; set; }
        [Required(ErrorMessage = "O campo informarnavio não foi definido.")]
        public int informarnavio { get; set; }
        [StringLength(7, ErrorMessage = "O tamanho máximo são 7 caracteres.")]
        public string portodestino { get; set; }
        public Nullable<int> codigonavio { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string despachante { get; set; }
        [Required(ErrorMessage = "O campo emailenviado não foi definido.")]
        public int emailenviado { get; set; }
        public Nullable<System.DateTime> dtdeadline { get; set; }
        public Nullable<decimal> maxgross { get; set; }
        [StringLength(25, ErrorMessage = "O tamanho máximo são 25 caracteres.")]
        public string numerogenset { get; set; }
        [Required(ErrorMessage = "O campo pulmao não foi definido.")]
        public int pulmao { get; set; }
        [Required(ErrorMessage = "O campo classificacaocarga não foi definido.")]
        public int classificacaocarga { get; set; }
        [Required(ErrorMessage = "O campo origeminclusao não foi definido.")]
        public int origeminclusao { get; set; }
        /// <summary>
        /// Three nullable ints with a locadoveiculo suffix, following the empresa, filial and
        /// unidade key parts. No attribute relates them to another entity.
        /// </summary>
        public Nullable<int> empresalocadoveiculo { get; set; }
        public Nullable<int> filiallocadoveiculo { get; set; }
        public Nullable<int> unidadelocadoveiculo { get; set; }
        [StringLength(5, ErrorMessage = "O tamanho máximo são 5 caracteres.")]
        public string tipoveiculo { get; set; }
        [Required(ErrorMessage = "O campo segurofrete não foi definido.")]
        public int segurofrete { get; set; }
        public Nullable<decimal> percsegurofrete { get; set; }
        [Required(ErrorMessage = "O campo icmsfrete não foi definido.")]
        public int icmsfrete { get; set; }
        [StringLength(5, ErrorMessage = "O tamanho máximo são 5 caracteres.")]
        public string atividadeveiculo { get; set; }
        public Nullable<int> servico { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string bairroorigem { get; set; }
        [StringLength(60, ErrorMessage = "O tamanho máximo são 60 caracteres.")]
        public string bairrodestino { get; set; }
        public Nullable<System.DateTime> dtcoletaautomatica { get; set; }
        public Nullable<decimal> valorfrete { get; set; }
        /// <summary>
        /// Four nullable ints with an embarquecoleta suffix. They start at filial and skip serie,
        /// unlike the seven-part key of this class, so they can never fill a full key of this table
        /// alone.
        /// </summary>
        public Nullable<int> filialembarquecoleta { get; set; }
        public Nullable<int> unidadeembarquecoleta { get; set; }
        public Nullable<int> diferenciadornumeroembarquecoleta { get; set; }
        public Nullable<int> numeroembarquecoleta { get; set; }
        public Nullable<int> sequenciacoletar { get; set; }
        public Nullable<System.DateTime> dtiniciocarga { get; set; }
        /// <summary>
        /// No rule ties the two temperature bounds, so a minimum above the maximum, or only one
        /// bound set, is accepted here.
        /// </summary>
        public Nullable<decimal> temperaturaminima { get; set; }
        public Nullable<decimal> temperaturamaxima { get; set; }
        public Nullable<int> tipofrete { get; set; }
        public Nullable<int> tipocarga { get; set; }
        [Required(ErrorMessage = "O campo tipocargainformadomanualmente não foi definido.")]
        public int tipocargainformadomanualmente { get; set; }
        [Required(ErrorMessage = "O campo tipofreteinformadomanualmente não foi definido.")]
        public int tipofreteinformadomanualmente { get; set; }
        public Nullable<decimal> valorlimitecredito { get; set; }
        public Nullable<int> tempoparacarregamento { get; set; }
        public Nullable<int> codigoprojetoapisul { get; set; }
        [Required(ErrorMessage = "O campo limitecreditobloqueado não foi definido.")]
        public int limitecreditobloqueado { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string numeroordemservicocliente { get; set; }
        [StringLength(5, ErrorMessage = "O tamanho máximo são 5 caracteres.")]
        public string caracteristicaveiculo { get; set; }
        [Required(ErrorMessage = "O campo caracteristicaveiculoinformadomanualmente não foi definido.")]
        public int caracteristicaveiculoinformadomanualmente { get; set; }
        /// <summary>
        /// These six nullable ints use the same pattern as the cotacaofrete group, grupo through
        /// numero without serie, with a programacaocarregamento suffix. Like that group, they are
        /// independent nullable values.
        /// </summary>
        public Nullable<int> grupoprogramacaocarregamento { get; set; }
        public Nullable<int> empresaprogramacaocarregamento { get; set; }
        public Nullable<int> filialprogramacaocarregamento { get; set; }
        public Nullable<int> unidadeprogramacaocarregamento { get; set; }
        public Nullable<int> diferenciadornumeroprogramacaocarregamento { get; set; }
        public Nullable<int> numeroprogramacaocarregamento { get; set; }
        /// <summary>
        /// Coordinates are decimal? with no range attribute, so values outside -90 to 90 for
        /// latitude or -180 to 180 for longitude are not rejected by this class.
        /// </summary>
        public Nullable<decimal> latitudeorigem { get; set; }
        public Nullable<decimal> longitudeorigem { get; set; }
        public Nullable<decimal> latitudedestino { get; set; }
        public Nullable<decimal> longitudedestino { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string numerooscliente { get; set; }
        public Nullable<int> usuarioliberacaoinadimplente { get; set; }
        public Nullable<int> usuariomarkroteirocarregamento { get; set; }
        /// <summary>
        /// Five nullable ints with a roteirocarregamentomarcado suffix. They start at empresa and
        /// leave out grupo and serie, next to a separate usuariomark field above them.
        /// </summary>
        public Nullable<int> empresaroteirocarregamentomarcado { get; set; }
        public Nullable<int> filialroteirocarregamentomarcado { get; set; }
        public Nullable<int> unidaderoteirocarregamentomarcado { get; set; }
        public Nullable<int> diferenciadornumeroroteirocarregamentomarcado { get; set; }
        public Nullable<int> numeroroteirocarregamentomarcado { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string numeropedido { get; set; }
        [StringLength(3, ErrorMessage = "O tamanho máximo são 3 caracteres.")]
        public string rotacoleta { get; set; }
        /// <summary>
        /// These three strings have no StringLength, so any length passes validation. This class
        /// does not define how more than one number is packed into one string.
        /// </summary>
        public string numerospedidosdestinatario { get; set; }
        public string numerosinstrucoesembarque { get; set; }
        public string numerospedidosremetente { get; set; }
        public Nullable<decimal> valorpedagio { get; set; }
        [Required(ErrorMessage = "O campo milkrun não foi definido.")]
        public int milkrun { get; set; }
        [Required(ErrorMessage = "O campo cargaexpressa não foi definido.")]
        public int cargaexpressa { get; set; }
        [Required(ErrorMessage = "O campo utilizarcalculofrete não foi definido.")]
        public int utilizarcalculofrete { get; set; }
        public Nullable<int> usuariomarkrateio { get; set; }
        [Required(ErrorMessage = "O campo adicionalentrega não foi definido.")]
        public int adicionalentrega { get; set; }
        public Nullable<int> tomadorservico { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string cnpjcpfcodigotomadorservico { get; set; }
        public Nullable<int> usuariomarkconsolidacaocarga { get; set; }
        /// <summary>
        /// Two nullable ints with a boletimocorrencia suffix, covering only the diferenciadornumero
        /// and numero parts of the key pattern.
        /// </summary>
        public Nullable<int> diferenciadornumeroboletimocorrencia { get; set; }
        public Nullable<int> numeroboletimocorrencia { get; set; }
        /// <summary>
        /// These five nullable ints follow the last five key parts of this class, filial through
        /// numero including serie, with a coletaorigem suffix. Combined with this row's grupo and
        /// empresa, they could form a full key of this same table, but no attribute links them.
        /// </summary>
        public Nullable<int> filialcoletaorigem { get; set; }
        public Nullable<int> unidadecoletaorigem { get; set; }
        public Nullable<int> diferenciadornumerocoletaorigem { get; set; }
        public Nullable<int> seriecoletaorigem { get; set; }
        public Nullable<int> numerocoletaorigem { get; set; }
        public Nullable<int> usuariomarketag { get; set; }
        public Nullable<int> efetuada { get; set; }
        [StringLength(20, ErrorMessage = "O tamanho máximo são 20 caracteres.")]
        public string cnpjcpfcodigoveiculo { get; set; }
        public Nullable<int> status { get; set; }
        /// <summary>
        /// vasilhame is the last mapped column and, like observacao, has no length cap.
        /// </summary>
        public string vasilhame { get; set; }
    }
}
