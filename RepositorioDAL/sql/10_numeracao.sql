-- Definitive numbering of provisional documents (APDAService, PelvivioProcessarNumeracao): a
-- document under a provisional number (above 1,000,000) takes the next number of its unit's
-- series, and a CT-e then goes into an electronic batch. Document types: 6 CT-e (conhecimento),
-- 23 manifest (manifesto), 1 charter (afretamento, TipoDocumento.AutorizacaoCarregamento; it has
-- no series). The callers build the arguments as SQL literals.

-- The next definitive number of a unit's series: the highest number up to 1,000,000 of that
-- type, grupo, empresa, filial, unidade, diferenciadornumero and serie (none for charters), plus 1.
create or replace function fnc_documento_proximo_numero(p_tipodocumento integer, p_grupo integer, p_empresa integer, p_filial integer,
    p_unidade integer, p_diferenciadornumero integer, p_serie integer)
returns integer language sql as $$
    select coalesce(max(d.numero), 0) + 1 from (
        select c.numero from conhecimento c
         where p_tipodocumento = 6 and c.grupo = p_grupo and c.empresa = p_empresa and c.filial = p_filial and c.unidade = p_unidade
           and c.diferenciadornumero = p_diferenciadornumero and c.serie = p_serie and c.numero <= 1000000
        union all
        select m.numero from manifesto m
         where p_tipodocumento = 23 and m.grupo = p_grupo and m.empresa = p_empresa and m.filial = p_filial and m.unidade = p_unidade
           and m.diferenciadornumero = p_diferenciadornumero and m.serie = p_serie and m.numero <= 1000000
        union all
        select a.numero from afretamento a
         where p_tipodocumento = 1 and a.grupo = p_grupo and a.empresa = p_empresa and a.filial = p_filial and a.unidade = p_unidade
           and a.diferenciadornumero = p_diferenciadornumero and a.numero <= 1000000
    ) d;
$$;

-- The provisional documents of a unit waiting for their number: released (semaforo 1, or
-- p_situacao when given) where the table has a semaforo, numero within p_numeroinicial ..
-- p_numerofinal (both NULL: any).
create or replace function fnc_documento_provisorio(p_tipodocumento integer, p_grupo integer, p_empresa integer, p_filial integer,
    p_unidade integer, p_numeroinicial integer, p_numerofinal integer, p_situacao integer)
returns table (diferenciadornumero integer, serie integer, numero integer, dtinc timestamp) language sql as $$
    select c.diferenciadornumero, c.serie, c.numero, c.dtinc from conhecimento c
     where p_tipodocumento = 6 and c.grupo = p_grupo and c.empresa = p_empresa and c.filial = p_filial and c.unidade = p_unidade
       and c.numero > 1000000 and c.numero between coalesce(p_numeroinicial, c.numero) and coalesce(p_numerofinal, c.numero)
       and c.semaforo = coalesce(p_situacao, 1)
    union all
    select m.diferenciadornumero, m.serie, m.numero, m.dtinc from manifesto m
     where p_tipodocumento = 23 and m.grupo = p_grupo and m.empresa = p_empresa and m.filial = p_filial and m.unidade = p_unidade
       and m.numero > 1000000 and m.numero between coalesce(p_numeroinicial, m.numero) and coalesce(p_numerofinal, m.numero)
       and m.semaforo = coalesce(p_situacao, 1)
    union all
    select a.diferenciadornumero, null::integer, a.numero, null::timestamp from afretamento a
     where p_tipodocumento = 1 and a.grupo = p_grupo and a.empresa = p_empresa and a.filial = p_filial and a.unidade = p_unidade
       and a.numero > 1000000 and a.numero between coalesce(p_numeroinicial, a.numero) and coalesce(p_numerofinal, a.numero)
    order by 3;
$$;

-- The print settings of a document of the unit: the unit's default differentiator, the branch's
-- CNPJ, the printable range (the unit's provisional documents waiting for their number), the
-- first number to be given (the next of the series of the default differentiator and p_serie)
-- and the form control number (0: no pre-printed form). mensagem when the unit has no
-- parameters for the type. p_filtrarsituacao (NULL from both callers) replaces semaforo 1.
create or replace function fnc_busca_dados_imprimir(p_tipodocumento integer, p_grupo integer, p_empresa integer, p_filial integer,
    p_unidade integer, p_diferenciadornumero integer, p_serie integer, p_numero integer, p_cnpjcpfcodigo varchar, p_dtemissao timestamp,
    p_opcao varchar, p_filtrarsituacao integer, p_codigousuario integer)
returns table (mensagem text, diferenciadornumeropadrao_unidade_parametro integer, cnpjcpfcodigoempresafilial varchar,
    numeroinicialaserimpresso_tela integer, numerofinalaserimpresso_tela integer, numeroinicial_tela integer, numerocontroleformulario_tela integer)
language plpgsql as $$
begin
    select u.diferenciadornumeropadrao into diferenciadornumeropadrao_unidade_parametro from unidade_parametro u
     where u.grupo = p_grupo and u.empresa = p_empresa and u.filial = p_filial and u.unidade = p_unidade and u.tipodocumento = p_tipodocumento;
    if not found then
        mensagem := format('Tipo de documento %s não possui parâmetros da unidade.', p_tipodocumento);
        return next;
        return;
    end if;
    select f.cnpj into cnpjcpfcodigoempresafilial from filial f where f.grupo = p_grupo and f.empresa = p_empresa and f.codigo = p_filial;
    select min(d.numero), max(d.numero) into numeroinicialaserimpresso_tela, numerofinalaserimpresso_tela
      from fnc_documento_provisorio(p_tipodocumento, p_grupo, p_empresa, p_filial, p_unidade, null, null, p_filtrarsituacao) d;
    numeroinicial_tela := fnc_documento_proximo_numero(p_tipodocumento, p_grupo, p_empresa, p_filial, p_unidade, diferenciadornumeropadrao_unidade_parametro, p_serie);
    numerocontroleformulario_tela := 0;
    return next;
end;
$$;

-- Whether the document may be numbered now: mensagem unless it is still a provisional document of
-- the unit waiting for its number.
create or replace function fnc_verifica_dados_imprimir(p_tipodocumento integer, p_grupo integer, p_empresa integer, p_filial integer,
    p_unidade integer, p_diferenciadornumero integer, p_serie integer, p_numero integer, p_cnpjcpfcodigo varchar, p_dtemissao timestamp,
    p_codigousuario integer, p_numeroinicialaserimpresso integer, p_numerofinalaserimpresso integer, p_opcao varchar,
    p_numerocontroleformulario integer, p_numeroinicial integer, p_filtrarsituacao integer)
returns table (mensagem text) language sql as $$
    select case when exists (select 1 from fnc_documento_provisorio(p_tipodocumento, p_grupo, p_empresa, p_filial, p_unidade, p_numero, p_numero, p_filtrarsituacao))
                then null
                else format('Documento (TipoDocumento, Grupo, Empresa, Filial, Unidade, Numero) = (%s, %s, %s, %s, %s, %s) não está aguardando numeração.',
                            p_tipodocumento, p_grupo, p_empresa, p_filial, p_unidade, p_numero)
           end;
$$;

-- The number the CT-e will take: the next of its unit's series.
create or replace function fnc_conhecimento_busca_numero(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_diferenciadornumero integer, p_serie integer, p_codigousuario integer, p_numeroinicial integer,
    p_numeroinicialaserimpresso integer, p_numerofinalaserimpresso integer)
returns table (numero integer) language sql as $$
    select fnc_documento_proximo_numero(6, p_grupo, p_empresa, p_filial, p_unidade, p_diferenciadornumero, p_serie);
$$;

-- Gives the unit's provisional documents of the range (included in the last 24 hours where the
-- table has dtinc) the next numbers of the series p_diferenciadornumero / p_serie, one by one
-- in provisional order, and moves what refers to each by its key: a CT-e's or manifest's
-- manifest composition and automatic generation links, a charter's manifest. The insurance rows
-- (averbacaoseguro) keep the document as it was endorsed. Returns the range given; 0, 0 when
-- nothing was numbered.
create or replace function fnc_troca_numeros_documentos_na_impressao(p_tipodocumento integer, p_grupo integer, p_empresa integer,
    p_filial integer, p_unidade integer, p_diferenciadornumero integer, p_serie integer, p_numero integer, p_cnpjcpfcodigo varchar,
    p_dtemissao timestamp, p_numeroinicialaserimpresso integer, p_numerofinalaserimpresso integer, p_codigousuario integer,
    p_numeroinicial integer, p_filtrarsituacao integer)
returns table (numeroinicialaserretornado integer, numerofinalaserretornado integer) language plpgsql as $$
declare
    v_documento record;
    v_numero integer;
begin
    numeroinicialaserretornado := 0;
    numerofinalaserretornado := 0;
    for v_documento in
        select d.diferenciadornumero, d.serie, d.numero
          from fnc_documento_provisorio(p_tipodocumento, p_grupo, p_empresa, p_filial, p_unidade,
                                        p_numeroinicialaserimpresso, p_numerofinalaserimpresso, p_filtrarsituacao) d
         where p_tipodocumento = 1 or d.dtinc >= now() - interval '24 hours'
         order by d.numero
    loop
        v_numero := fnc_documento_proximo_numero(p_tipodocumento, p_grupo, p_empresa, p_filial, p_unidade, p_diferenciadornumero, p_serie);
        if p_tipodocumento = 6 then
            update conhecimento set diferenciadornumero = p_diferenciadornumero, serie = p_serie, numero = v_numero
             where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
               and diferenciadornumero = v_documento.diferenciadornumero and serie = v_documento.serie and numero = v_documento.numero;
            update manifesto_composicao set diferenciadornumerodocumento = p_diferenciadornumero, seriedocumento = p_serie, numerodocumento = v_numero
             where tipodocumento = 6 and grupo = p_grupo and empresa = p_empresa and filialdocumento = p_filial and unidadedocumento = p_unidade
               and diferenciadornumerodocumento = v_documento.diferenciadornumero and seriedocumento = v_documento.serie and numerodocumento = v_documento.numero;
            update gerardocumentoautomatico_conhecimento set diferenciadornumero = p_diferenciadornumero, serie = p_serie, numero = v_numero
             where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
               and diferenciadornumero = v_documento.diferenciadornumero and serie = v_documento.serie and numero = v_documento.numero;
        elsif p_tipodocumento = 23 then
            update manifesto set diferenciadornumero = p_diferenciadornumero, serie = p_serie, numero = v_numero
             where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
               and diferenciadornumero = v_documento.diferenciadornumero and serie = v_documento.serie and numero = v_documento.numero;
            update manifesto_composicao set diferenciadornumero = p_diferenciadornumero, serie = p_serie, numero = v_numero
             where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
               and diferenciadornumero = v_documento.diferenciadornumero and serie = v_documento.serie and numero = v_documento.numero;
            update gerardocumentoautomatico_manifesto set diferenciadornumero = p_diferenciadornumero, serie = p_serie, numero = v_numero
             where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
               and diferenciadornumero = v_documento.diferenciadornumero and serie = v_documento.serie and numero = v_documento.numero;
        else
            update afretamento set diferenciadornumero = p_diferenciadornumero, numero = v_numero
             where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
               and diferenciadornumero = v_documento.diferenciadornumero and numero = v_documento.numero;
            update manifesto set diferenciadornumeroafretamento = p_diferenciadornumero, numeroafretamento = v_numero
             where grupo = p_grupo and empresa = p_empresa and filialafretamento = p_filial and unidadeafretamento = p_unidade
               and diferenciadornumeroafretamento = v_documento.diferenciadornumero and numeroafretamento = v_documento.numero;
        end if;
        if numeroinicialaserretornado = 0 then
            numeroinicialaserretornado := v_numero;
        end if;
        numerofinalaserretornado := v_numero;
    end loop;
    return next;
end;
$$;

-- The invoices of a numbered document, to be linked to it. The data model of these services
-- holds no invoice table, so there is none to link: no rows.
create or replace function fnc_busca_faturas_documentos(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_diferenciadornumero integer, p_serie integer, p_numero integer, p_tipodocumento integer, p_cnpjcpfcodigo varchar, p_dtemissao timestamp)
returns table (numerofatura integer) language sql as $$
    select null::integer where false;
$$;

-- The banks of the invoices of the documents being numbered (never run by the callers, which
-- only create its Funcao object). No invoice table: no rows.
create or replace function fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressao(p_grupo integer, p_empresa integer, p_filial integer,
    p_unidade integer, p_diferenciadornumero integer, p_serie integer, p_numero integer, p_tipodocumento integer)
returns table (banco integer) language sql as $$
    select null::integer where false;
$$;

-- Puts the unit's definitively numbered CT-e that are in no batch and have no access key yet
-- into electronic batches of the branch's state: each goes into the unit's pending batch
-- (situacao 1) of that contingency while it holds fewer than p_quantidadedocumentoslote
-- documents, else into a new batch (the next numerolote of grupo, empresa, uf and type, issuing
-- environment 1, production). Returns the batch of the last document put in; 0 when there was
-- none. The last two arguments are NULL from both callers.
create or replace function fnc_cte_documentoeletronicolote_insert(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_tipodocumento integer, p_codigousuario integer, p_quantidadedocumentoslote integer, p_contingencia integer,
    p_modalidadecontingencia integer, p_parametro10 integer, p_parametro11 integer)
returns table (numerolote bigint) language plpgsql as $$
#variable_conflict use_column
declare
    v_filial record;
    v_documento record;
    v_lote bigint;
begin
    numerolote := 0;
    select f.uf, f.cnpj into v_filial from filial f where f.grupo = p_grupo and f.empresa = p_empresa and f.codigo = p_filial;
    for v_documento in
        select c.diferenciadornumero, c.serie, c.numero from conhecimento c
         where c.grupo = p_grupo and c.empresa = p_empresa and c.filial = p_filial and c.unidade = p_unidade
           and c.numero <= 1000000 and c.chaveacessocte is null
           and not exists (select 1 from documentoeletronicolote_documento d
                            where d.grupo = c.grupo and d.empresa = c.empresa and d.tipodocumento = p_tipodocumento
                              and d.filialdocumento = c.filial and d.unidadedocumento = c.unidade and d.diferenciadornumerodocumento = c.diferenciadornumero
                              and d.seriedocumento = c.serie and d.numerosequenciadocumento = c.numero)
         order by c.diferenciadornumero, c.serie, c.numero
    loop
        select l.numerolote into v_lote from documentoeletronicolote l
         where l.grupo = p_grupo and l.empresa = p_empresa and l.uf = v_filial.uf and l.tipodocumento = p_tipodocumento
           and l.filial = p_filial and l.unidade = p_unidade and l.situacao = 1 and l.contingencia = p_contingencia
           and (select count(*) from documentoeletronicolote_documento d
                 where d.grupo = l.grupo and d.empresa = l.empresa and d.uf = l.uf and d.tipodocumento = l.tipodocumento
                   and d.numerolote = l.numerolote) < p_quantidadedocumentoslote
         order by l.numerolote
         limit 1;
        if not found then
            select coalesce(max(l.numerolote), 0) + 1 into v_lote from documentoeletronicolote l
             where l.grupo = p_grupo and l.empresa = p_empresa and l.uf = v_filial.uf and l.tipodocumento = p_tipodocumento;
            insert into documentoeletronicolote (grupo, empresa, uf, tipodocumento, numerolote, dtinc, usuario, filial, unidade, situacao,
                                                 ambienteemissao, contingencia, modalidadecontingencia)
            values (p_grupo, p_empresa, v_filial.uf, p_tipodocumento, v_lote, now(), p_codigousuario, p_filial, p_unidade, 1,
                    1, p_contingencia, p_modalidadecontingencia);
        end if;
        insert into documentoeletronicolote_documento (grupo, empresa, uf, tipodocumento, numerolote, sequencia, dtinc, filialdocumento,
                                                       unidadedocumento, cnpjcpfcodigoemissordocumento, diferenciadornumerodocumento,
                                                       seriedocumento, numerosequenciadocumento, situacao)
        select p_grupo, p_empresa, v_filial.uf, p_tipodocumento, v_lote, coalesce(max(d.sequencia), 0) + 1, now(), p_filial,
               p_unidade, v_filial.cnpj, v_documento.diferenciadornumero, v_documento.serie, v_documento.numero, 1
          from documentoeletronicolote_documento d
         where d.grupo = p_grupo and d.empresa = p_empresa and d.uf = v_filial.uf and d.tipodocumento = p_tipodocumento and d.numerolote = v_lote;
        numerolote := v_lote;
    end loop;
    return next;
end;
$$;

-- Registers the cargo insurance of the manifests numbered p_numeroinicial .. p_numerofinal of
-- the unit as pending (situacao 1) for event p_evento, one row each (sequencia from
-- fnc_sequence, as every insurance row of grupo and empresa), with the manifest's issue date; a
-- manifest that already has its row for that event gets none. Returns the sequences added. p_parametro12 is not read.
create or replace function fnc_averbacaoseguro_incluir(p_evento integer, p_tipodocumento integer, p_grupo integer, p_empresa integer,
    p_filial integer, p_unidade integer, p_diferenciadornumero integer, p_serie integer, p_numeroinicial integer, p_numerofinal integer,
    p_codigousuario integer, p_parametro12 integer)
returns table (sequencia bigint) language sql as $$
    insert into averbacaoseguro (grupo, empresa, sequencia, dtinc, tipodocumento, filialdocumento, unidadedocumento,
                                 diferenciadornumerodocumento, seriedocumento, numerodocumento, dtemissaodocumento, evento, situacao)
    select m.grupo, m.empresa,
           (select s.sequencia from fnc_sequence('averbacaoseguro', m.grupo, m.empresa, null, null, null, null) s),
           now(), p_tipodocumento, m.filial, m.unidade, m.diferenciadornumero, m.serie, m.numero, m.dtemissao, p_evento, 1
      from manifesto m
     where p_tipodocumento = 23 and m.grupo = p_grupo and m.empresa = p_empresa and m.filial = p_filial and m.unidade = p_unidade
       and m.diferenciadornumero = p_diferenciadornumero and m.serie = p_serie and m.numero between p_numeroinicial and p_numerofinal
       and not exists (select 1 from averbacaoseguro a
                        where a.grupo = m.grupo and a.empresa = m.empresa and a.tipodocumento = p_tipodocumento and a.filialdocumento = m.filial
                          and a.unidadedocumento = m.unidade and a.diferenciadornumerodocumento = m.diferenciadornumero
                          and a.seriedocumento = m.serie and a.numerodocumento = m.numero and a.evento = p_evento)
    returning averbacaoseguro.sequencia;
$$;
