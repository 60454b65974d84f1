-- Pelvivio_Doc (GerarDocumentoAutomatico): the documents of a gerardocumentoautomatico request,
-- one step each: the CT-e from the pickup (coleta) or from received XML (xmldocumentoeletronico),
-- the manifest and its charter from the request's CT-e, then the PEF contract and the MDF-e of
-- the manifest. Each function marks its step of the request done (2), links what it made to the
-- request and answers the row its caller reads; on a failure it answers erro with the message
-- (and the exception's context) and leaves nothing done.
-- A new CT-e, manifest or charter takes the next provisional number (above 1,000,000) of its key,
-- the unit's default differentiator and, as the numbering job does, the unit's default series
-- where the unit uses a distinct one (else the pickup's); tipoinclusao, semaforo and situacao are
-- the values that the numbering and sending jobs select by default.

-- The unit's PEF administrator for its manifests, the vehicle type's toll category at the
-- administrator, and the PEF contract of a manifest.
alter table public.unidade_parametro add column administradorapef integer, add column codigoadministradorapef integer;
alter table public.tipoveiculo add column categoriaveiculoadministradora varchar(5);
alter table public.manifesto add column sequenciapagamentoeletronicofrete bigint;

-- The CT-e of the pickup, issued by the unit p_filialemissao / p_unidadeemissao.
create or replace function fnc_gerar_cte_apartir_coleta(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_diferenciadornumero integer, p_serie integer, p_numero integer, p_filialemissao integer, p_unidadeemissao integer,
    p_usuario integer, p_sequencia bigint)
returns table (erro boolean, geradoconhecimento boolean, mensagem text, exceptioncontext text) language plpgsql as $$
#variable_conflict use_column
declare
    v_coleta coleta;
    v_parametro unidade_parametro;
    v_serie integer;
    v_numero integer;
begin
    erro := true;
    geradoconhecimento := false;
    select * into v_coleta from coleta where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
        and diferenciadornumero = p_diferenciadornumero and serie = p_serie and numero = p_numero;
    if not found then
        mensagem := 'Coleta não encontrada.';
        return next;
        return;
    end if;
    select * into v_parametro from unidade_parametro where grupo = p_grupo and empresa = p_empresa and filial = p_filialemissao
        and unidade = p_unidadeemissao and tipodocumento = 6;
    if not found then
        mensagem := 'Unidade emissora sem parâmetros do conhecimento.';
        return next;
        return;
    end if;
    v_serie := case when v_parametro.utilizarseriedistinta = 1 then v_parametro.seriepadrao else p_serie end;
    select coalesce(max(numero), 1000000) + 1 into v_numero from conhecimento where grupo = p_grupo and empresa = p_empresa
        and filial = p_filialemissao and unidade = p_unidadeemissao and diferenciadornumero = v_parametro.diferenciadornumeropadrao
        and serie = v_serie and numero > 1000000;
    insert into conhecimento (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, dtinc, codigousuario, usuarioemissor,
        semaforo, tipoinclusao, remetente, destinatario)
    values (p_grupo, p_empresa, p_filialemissao, p_unidadeemissao, v_parametro.diferenciadornumeropadrao, v_serie, v_numero, now(), p_usuario,
        p_usuario, 1, 9, v_coleta.remetente, v_coleta.destinatario);
    insert into gerardocumentoautomatico_conhecimento
    values (p_sequencia, p_grupo, p_empresa, p_filialemissao, p_unidadeemissao, v_parametro.diferenciadornumeropadrao, v_serie, v_numero);
    update gerardocumentoautomatico set gerarconhecimento = 2 where sequencia = p_sequencia;
    erro := false;
    geradoconhecimento := true;
    mensagem := format('Gerado o conhecimento %s.', v_numero);
    return next;
exception when others then
    erro := true;
    geradoconhecimento := false;
    mensagem := sqlerrm;
    get stacked diagnostics exceptioncontext = pg_exception_context;
    return next;
end $$;

-- The CT-e of a received XML (by its access key), with the XML's series and number.
create or replace function fnc_gerar_cte_apartir_xml(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_chaveacesso text, p_usuario integer, p_sequencia bigint)
returns table (erro boolean, mensagem text, exceptioncontext text, grupo integer, empresa integer, filial integer, unidade integer,
    diferenciadornumero integer, serie integer, numero integer) language plpgsql as $$
#variable_conflict use_column
declare
    v_xml xml;
    v_ns text[] := array[array['c', 'http://www.portalfiscal.inf.br/cte']];
    v_diferenciadornumero integer;
    v_serie integer;
    v_numero integer;
begin
    erro := true;
    select conteudoxml::xml into v_xml from xmldocumentoeletronico where grupo = p_grupo and empresa = p_empresa and filial = p_filial
        and tipodocumento = 6 and chaveacesso = p_chaveacesso;
    if not found then
        mensagem := 'XML do conhecimento não encontrado.';
        return next;
        return;
    end if;
    select diferenciadornumeropadrao into v_diferenciadornumero from unidade_parametro where grupo = p_grupo and empresa = p_empresa
        and filial = p_filial and unidade = p_unidade and tipodocumento = 6;
    if not found then
        mensagem := 'Unidade sem parâmetros do conhecimento.';
        return next;
        return;
    end if;
    v_serie := (xpath('//c:ide/c:serie/text()', v_xml, v_ns))[1]::text::integer;
    v_numero := (xpath('//c:ide/c:nCT/text()', v_xml, v_ns))[1]::text::integer;
    insert into conhecimento (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, dtinc, codigousuario, usuarioemissor,
        tipoinclusao, chaveacessocte, remetente, destinatario)
    values (p_grupo, p_empresa, p_filial, p_unidade, v_diferenciadornumero, v_serie, v_numero, now(), p_usuario, p_usuario, 9, p_chaveacesso,
        (xpath('//c:rem/c:CNPJ/text() | //c:rem/c:CPF/text()', v_xml, v_ns))[1]::text,
        (xpath('//c:dest/c:CNPJ/text() | //c:dest/c:CPF/text()', v_xml, v_ns))[1]::text);
    insert into gerardocumentoautomatico_conhecimento
    values (p_sequencia, p_grupo, p_empresa, p_filial, p_unidade, v_diferenciadornumero, v_serie, v_numero);
    update gerardocumentoautomatico set gerarconhecimento = 2 where sequencia = p_sequencia;
    erro := false;
    mensagem := format('Gerado o conhecimento %s a partir do XML %s.', v_numero, p_chaveacesso);
    grupo := p_grupo;
    empresa := p_empresa;
    filial := p_filial;
    unidade := p_unidade;
    diferenciadornumero := v_diferenciadornumero;
    serie := v_serie;
    numero := v_numero;
    return next;
exception when others then
    erro := true;
    mensagem := sqlerrm;
    get stacked diagnostics exceptioncontext = pg_exception_context;
    return next;
end $$;

-- The manifest of the request's CT-e (manifesto_composicao), in the issuing unit, with the
-- pickup's vehicle, driver and route, and its charter (afretamento). The toll value is asked of
-- the PEF administrator when the manifest has a route and an administrator.
create or replace function fnc_gerar_manifesto_apartir_coleta(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_diferenciadornumero integer, p_serie integer, p_numero integer, p_filialemissao integer, p_unidadeemissao integer,
    p_usuario integer, p_sequencia bigint)
returns table (erro boolean, mensagem text, exceptioncontext text, mensagemadvertencia text, mensagemerro text,
    mensagemadvertenciaafretamento text, mensagemerroafretamento text, grupo integer, empresa integer, filial integer, unidade integer,
    diferenciadornumero integer, serie integer, numero integer, buscarpedagioadministradora boolean, categoriaveiculoadministradora varchar)
language plpgsql as $$
#variable_conflict use_column
declare
    v_coleta coleta;
    v_parametro unidade_parametro;
    v_serie integer;
    v_numero integer;
    v_numeroafretamento integer;
begin
    erro := true;
    select * into v_coleta from coleta where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
        and diferenciadornumero = p_diferenciadornumero and serie = p_serie and numero = p_numero;
    if not found then
        mensagem := 'Coleta não encontrada.';
        return next;
        return;
    end if;
    if not exists (select 1 from gerardocumentoautomatico_conhecimento where sequencia = p_sequencia) then
        mensagem := 'Nenhum conhecimento gerado a partir da coleta.';
        return next;
        return;
    end if;
    select * into v_parametro from unidade_parametro where grupo = p_grupo and empresa = p_empresa and filial = p_filialemissao
        and unidade = p_unidadeemissao and tipodocumento = 23;
    if not found then
        mensagem := 'Unidade emissora sem parâmetros do manifesto.';
        return next;
        return;
    end if;
    v_serie := case when v_parametro.utilizarseriedistinta = 1 then v_parametro.seriepadrao else p_serie end;
    select coalesce(max(numero), 1000000) + 1 into v_numero from manifesto where grupo = p_grupo and empresa = p_empresa
        and filial = p_filialemissao and unidade = p_unidadeemissao and diferenciadornumero = v_parametro.diferenciadornumeropadrao
        and serie = v_serie and numero > 1000000;
    select coalesce(max(numero), 1000000) + 1 into v_numeroafretamento from afretamento where grupo = p_grupo and empresa = p_empresa
        and filial = p_filialemissao and unidade = p_unidadeemissao and diferenciadornumero = v_parametro.diferenciadornumeropadrao
        and numero > 1000000;
    insert into afretamento (grupo, empresa, filial, unidade, diferenciadornumero, numero, codigousuario)
    values (p_grupo, p_empresa, p_filialemissao, p_unidadeemissao, v_parametro.diferenciadornumeropadrao, v_numeroafretamento, p_usuario);
    -- pagamentoeletronicofrete 1: transport by a third party (enuModalidadeTransporteManifesto).
    insert into manifesto (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, dtinc, dtemissao, codigousuario, semaforo,
        tipoinclusao, veiculo, carreta1, carreta2, carreta3, motorista, cnpjcpfcodigoveiculo, pagamentoeletronicofrete, trajeto,
        administradorapef, codigoadministradorapef, filialafretamento, unidadeafretamento, diferenciadornumeroafretamento, numeroafretamento)
    values (p_grupo, p_empresa, p_filialemissao, p_unidadeemissao, v_parametro.diferenciadornumeropadrao, v_serie, v_numero, now(), now(),
        p_usuario, 1, 4, v_coleta.veiculo, v_coleta.carreta1, v_coleta.carreta2, v_coleta.carreta3, v_coleta.motorista,
        v_coleta.cnpjcpfcodigoveiculo, 1, v_coleta.trajeto, v_parametro.administradorapef, v_parametro.codigoadministradorapef,
        p_filialemissao, p_unidadeemissao, v_parametro.diferenciadornumeropadrao, v_numeroafretamento);
    insert into manifesto_composicao
    select p_grupo, p_empresa, p_filialemissao, p_unidadeemissao, v_parametro.diferenciadornumeropadrao, v_serie, v_numero, 6,
        c.filial, c.unidade, c.diferenciadornumero, c.serie, c.numero
    from gerardocumentoautomatico_conhecimento c where c.sequencia = p_sequencia;
    insert into gerardocumentoautomatico_manifesto
    values (p_sequencia, p_grupo, p_empresa, p_filialemissao, p_unidadeemissao, v_parametro.diferenciadornumeropadrao, v_serie, v_numero);
    update gerardocumentoautomatico set gerarmanifesto = 2 where sequencia = p_sequencia;
    erro := false;
    mensagem := format('Gerado o manifesto %s e o afretamento %s.', v_numero, v_numeroafretamento);
    grupo := p_grupo;
    empresa := p_empresa;
    filial := p_filialemissao;
    unidade := p_unidadeemissao;
    diferenciadornumero := v_parametro.diferenciadornumeropadrao;
    serie := v_serie;
    numero := v_numero;
    buscarpedagioadministradora := v_coleta.trajeto is not null and v_parametro.codigoadministradorapef is not null;
    categoriaveiculoadministradora := (select t.categoriaveiculoadministradora from tipoveiculo t where t.codigo = v_coleta.tipoveiculo);
    return next;
exception when others then
    erro := true;
    mensagem := sqlerrm;
    get stacked diagnostics exceptioncontext = pg_exception_context;
    return next;
end $$;

-- The PEF contract of the manifest (p_tipodocumento 23 and its key), pending to be sent.
create or replace function fnc_gerar_pef(p_tipodocumento integer, p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_diferenciadornumero integer, p_serie integer, p_numero integer, p_cnpjcpfcodigoemissor text, p_usuario integer, p_sequencia bigint)
returns table (erro boolean, mensagem text, exceptioncontext text) language plpgsql as $$
#variable_conflict use_column
declare
    v_sequenciapef bigint;
begin
    erro := true;
    select coalesce(max(sequencia), 0) + 1 into v_sequenciapef from pagamentoeletronicofrete where grupo = p_grupo and empresa = p_empresa;
    update manifesto set sequenciapagamentoeletronicofrete = v_sequenciapef where grupo = p_grupo and empresa = p_empresa
        and filial = p_filial and unidade = p_unidade and diferenciadornumero = p_diferenciadornumero and serie = p_serie and numero = p_numero;
    if not found then
        mensagem := 'Manifesto não encontrado.';
        return next;
        return;
    end if;
    insert into pagamentoeletronicofrete (grupo, empresa, sequencia, filial, unidade, dtinc, situacao, semaforo, tipoinclusao)
    values (p_grupo, p_empresa, v_sequenciapef, p_filial, p_unidade, now(), 1, 1, 2);
    update gerardocumentoautomatico set gerarpef = 2 where sequencia = p_sequencia;
    erro := false;
    mensagem := format('Gerado o contrato de frete %s.', v_sequenciapef);
    return next;
exception when others then
    erro := true;
    mensagem := sqlerrm;
    get stacked diagnostics exceptioncontext = pg_exception_context;
    return next;
end $$;

-- The MDF-e of the manifest: a pending MDF-e batch (documentoeletronicolote, tipodocumento p_tipodocumento,
-- the 23 that the sending job reads) holding the manifest, for the sending job.
create or replace function fnc_gerar_mdfe(p_tipodocumento integer, p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_diferenciadornumero integer, p_serie integer, p_numero integer, p_cnpjcpfcodigoemissor text, p_usuario integer, p_sequencia bigint)
returns table (erro boolean, mensagem text, exceptioncontext text) language plpgsql as $$
#variable_conflict use_column
declare
    v_uf varchar(2);
    v_parametro unidade_parametro;
    v_numerolote bigint;
begin
    erro := true;
    if not exists (select 1 from manifesto where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
        and diferenciadornumero = p_diferenciadornumero and serie = p_serie and numero = p_numero) then
        mensagem := 'Manifesto não encontrado.';
        return next;
        return;
    end if;
    select uf into v_uf from filial where grupo = p_grupo and empresa = p_empresa and codigo = p_filial;
    select * into v_parametro from unidade_parametro where grupo = p_grupo and empresa = p_empresa and filial = p_filial
        and unidade = p_unidade and tipodocumento = 23;
    select coalesce(max(numerolote), 0) + 1 into v_numerolote from documentoeletronicolote where grupo = p_grupo and empresa = p_empresa
        and uf = v_uf and tipodocumento = p_tipodocumento;
    insert into documentoeletronicolote (grupo, empresa, uf, tipodocumento, numerolote, dtinc, usuario, filial, unidade, situacao,
        ambienteemissao, contingencia, modalidadecontingencia)
    values (p_grupo, p_empresa, v_uf, p_tipodocumento, v_numerolote, now(), p_usuario, p_filial, p_unidade, 1, 1,
        v_parametro.contingenciadocumentoeletronico, v_parametro.modalidadecontingencia);
    insert into documentoeletronicolote_documento (grupo, empresa, uf, tipodocumento, numerolote, sequencia, dtinc, filialdocumento,
        unidadedocumento, diferenciadornumerodocumento, seriedocumento, numerosequenciadocumento, situacao)
    values (p_grupo, p_empresa, v_uf, p_tipodocumento, v_numerolote, 1, now(), p_filial, p_unidade, p_diferenciadornumero, p_serie, p_numero, 1);
    update gerardocumentoautomatico set gerarmdfe = 2 where sequencia = p_sequencia;
    erro := false;
    mensagem := format('Gerado o MDF-e do manifesto %s no lote %s.', p_numero, v_numerolote);
    return next;
exception when others then
    erro := true;
    mensagem := sqlerrm;
    get stacked diagnostics exceptioncontext = pg_exception_context;
    return next;
end $$;
