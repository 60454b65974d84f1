-- IDEEService (issue 8): the CT-e made from the issued CT-e XML that the job imports
-- (xmldocumentoeletronico), and their cancellation from an imported cancellation event.

-- A CT-e cancelled from its imported cancellation event: when, why, under which protocol.
alter table public.conhecimento
    add column dtcancelamento timestamp,
    add column motivocancelamento varchar(255),
    add column numeroprotocolocancelamento bigint;

-- Makes the CT-e of the unit from the stored XML of the key p_chaveacesso (the branch's
-- xmldocumentoeletronico row): serie, number, issue date, sender and recipient (CNPJ or CPF) read
-- from the XML, the unit's CT-e number differentiator (0 without unidade_parametro), tipoinclusao 1
-- (enuTipoConhecimentoCTe.Unidocs, whatever the source: the cancellation looks for that value),
-- p_usuario as its user; then its pending insurance row (tipodocumento 6, evento 1, situacao 1)
-- and marks the XML generated (geradodocumentoidee 1; NaoGerado is 2). Answers one row: the new
-- CT-e's key, or erro with the reason (nothing is then kept).
create or replace function fnc_conhecimento_importarxml_gerarcte(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer, p_usuario integer, p_chaveacesso text)
returns table (erro boolean, mensagem text, grupo integer, empresa integer, filial integer, unidade integer, diferenciadornumero integer, serie integer, numero integer)
language plpgsql as $$
#variable_conflict use_column
declare
    v_ns text[] := array[array['c', 'http://www.portalfiscal.inf.br/cte']];
    v_xml xml;
    v_dif integer;
    v_serie integer;
    v_numero integer;
    v_dhemi timestamp;
begin
    select x.conteudoxml::xml into v_xml from xmldocumentoeletronico x
     where x.grupo = p_grupo and x.empresa = p_empresa and x.filial = p_filial and x.chaveacesso = p_chaveacesso and x.tipodocumento = 6;
    if v_xml is null then
        return query select true, 'XML do CT-e não encontrado, chave de acesso: ' || p_chaveacesso, p_grupo, p_empresa, p_filial, p_unidade, null::integer, null::integer, null::integer;
        return;
    end if;

    begin
        v_serie := ((xpath('//c:infCte/c:ide/c:serie/text()', v_xml, v_ns))[1])::text::integer;
        v_numero := ((xpath('//c:infCte/c:ide/c:nCT/text()', v_xml, v_ns))[1])::text::integer;
        v_dhemi := left(((xpath('//c:infCte/c:ide/c:dhEmi/text()', v_xml, v_ns))[1])::text, 19)::timestamp;
        v_dif := coalesce((select up.diferenciadornumeropadrao from unidade_parametro up
                            where up.grupo = p_grupo and up.empresa = p_empresa and up.filial = p_filial and up.unidade = p_unidade and up.tipodocumento = 6), 0);

        insert into conhecimento (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, dtinc, codigousuario, usuarioemissor,
                                  tipoinclusao, chaveacessocte, remetente, destinatario)
        values (p_grupo, p_empresa, p_filial, p_unidade, v_dif, v_serie, v_numero, now(), p_usuario, p_usuario, 1, p_chaveacesso,
                ((xpath('//c:infCte/c:rem/c:CNPJ/text() | //c:infCte/c:rem/c:CPF/text()', v_xml, v_ns))[1])::text,
                ((xpath('//c:infCte/c:dest/c:CNPJ/text() | //c:infCte/c:dest/c:CPF/text()', v_xml, v_ns))[1])::text);

        insert into averbacaoseguro (grupo, empresa, sequencia, dtinc, tipodocumento, filialdocumento, unidadedocumento, diferenciadornumerodocumento,
                                     seriedocumento, numerodocumento, dtemissaodocumento, evento, situacao)
        select p_grupo, p_empresa, s.sequencia, now(), 6, p_filial, p_unidade, v_dif, v_serie, v_numero, v_dhemi, 1, 1
          from fnc_sequence('averbacaoseguro', p_grupo, p_empresa, null, null, null, null) s;

        update xmldocumentoeletronico x set geradodocumentoidee = 1
         where x.grupo = p_grupo and x.empresa = p_empresa and x.filial = p_filial and x.chaveacesso = p_chaveacesso;
    exception when others then
        return query select true, sqlerrm, p_grupo, p_empresa, p_filial, p_unidade, null::integer, null::integer, null::integer;
        return;
    end;

    return query select false, 'Documento gerado', p_grupo, p_empresa, p_filial, p_unidade, v_dif, v_serie, v_numero;
end;
$$;

-- Cancels an imported document (tipodocumento 6, a CT-e; p_cnpjcpfcodigoemissor and p_sequencia
-- are the key parts of other kinds, NULL here): records date, motive and protocol on it and clears
-- the cancellation mark of its XML (cancelardocumentoidee 0), so a later turn leaves it alone.
-- When its insurance endorsement (evento 1) was endorsed (situacao 2), adds the pending
-- cancellation row (evento 2, situacao 1) and answers averbar with its key: the caller endorses it.
create or replace function fnc_cancelar_documento_importadoxml(p_tipodocumento integer, p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_cnpjcpfcodigoemissor text, p_diferenciadornumero integer, p_serie integer, p_numero integer, p_sequencia bigint, p_usuario integer,
    p_motivo text, p_dtcancelamento timestamp, p_protocolo bigint)
returns table (erro boolean, mensagem text, averbar boolean, grupoaverbacao integer, empresaaverbacao integer, sequenciaaverbacao bigint)
language plpgsql as $$
declare
    v_chave text;
    v_averbacao averbacaoseguro;
    v_sequencia bigint;
begin
    if p_tipodocumento <> 6 then
        return query select true, 'Tipo de documento não cancelado por esta função: ' || p_tipodocumento, false, null::integer, null::integer, null::bigint;
        return;
    end if;

    update conhecimento c set dtcancelamento = p_dtcancelamento, motivocancelamento = p_motivo, numeroprotocolocancelamento = p_protocolo
     where c.grupo = p_grupo and c.empresa = p_empresa and c.filial = p_filial and c.unidade = p_unidade
       and c.diferenciadornumero = p_diferenciadornumero and c.serie = p_serie and c.numero = p_numero
    returning c.chaveacessocte into v_chave;
    if not found then
        return query select true, 'Documento não encontrado', false, null::integer, null::integer, null::bigint;
        return;
    end if;

    update xmldocumentoeletronico x set cancelardocumentoidee = 0
     where x.grupo = p_grupo and x.empresa = p_empresa and x.filial = p_filial and x.chaveacesso = v_chave;

    select * into v_averbacao from averbacaoseguro a
     where a.tipodocumento = 6 and a.grupo = p_grupo and a.empresa = p_empresa and a.filialdocumento = p_filial and a.unidadedocumento = p_unidade
       and a.diferenciadornumerodocumento = p_diferenciadornumero and a.seriedocumento = p_serie and a.numerodocumento = p_numero
       and a.evento = 1 and a.situacao = 2;
    if not found then
        return query select false, 'Documento cancelado', false, null::integer, null::integer, null::bigint;
        return;
    end if;

    select s.sequencia into v_sequencia from fnc_sequence('averbacaoseguro', p_grupo, p_empresa, null, null, null, null) s;
    insert into averbacaoseguro (grupo, empresa, sequencia, dtinc, tipodocumento, filialdocumento, unidadedocumento, diferenciadornumerodocumento,
                                 seriedocumento, numerodocumento, dtemissaodocumento, evento, situacao)
    values (p_grupo, p_empresa, v_sequencia, now(), 6, p_filial, p_unidade, p_diferenciadornumero, p_serie, p_numero, v_averbacao.dtemissaodocumento, 2, 1);

    return query select false, 'Documento cancelado', true, p_grupo, p_empresa, v_sequencia;
end;
$$;
