-- PelvivioOmnilink_IAS: the messages of the Omnilink IAS tracker feed.

-- Takes the tail left by the last chunk (p_sobra) followed by the new chunk (p_texto), stores
-- each complete <TeleEvento>...</TeleEvento> message in manutencao.xmlomnilink_ias as SalvarXML
-- does (its CodMsg, its XML; an unreadable one with an empty CodMsg), and gives back in
-- textosobra what is left to complete with the next chunk: an unfinished message, or a tag cut
-- at the chunk's end. On failure nothing of the call is stored and erro is true.
create or replace function fnc_omnilink_tratamento_xml(p_texto text, p_sobra text)
returns table (erro boolean, mensagem text, textosobra text) language plpgsql as $$
declare
    v_texto text := coalesce(p_sobra, '') || coalesce(p_texto, '');
    v_fimtag text := '</TeleEvento>';
    v_inicio integer;
    v_fim integer;
    v_mensagem text;
    v_codmsg text;
    v_gravadas integer := 0;
begin
    loop
        v_inicio := position('<TeleEvento' in v_texto);
        exit when v_inicio = 0;
        v_fim := position(v_fimtag in substr(v_texto, v_inicio));
        exit when v_fim = 0;
        v_mensagem := substr(v_texto, v_inicio, v_fim - 1 + length(v_fimtag));
        begin
            v_codmsg := (xpath('//*[local-name()=''CodMsg'']/text()', v_mensagem::xml))[1]::text;
        exception when others then
            v_codmsg := null;
        end;
        insert into manutencao.xmlomnilink_ias (sequencia, codmsg, conteudoxml, dtinc, situacaoprocessado)
            values (nextval('manutencao.xmlomnilink_ias_seq'), coalesce(v_codmsg, ''), v_mensagem, now(), 1);
        v_gravadas := v_gravadas + 1;
        v_texto := substr(v_texto, v_inicio + v_fim - 1 + length(v_fimtag));
    end loop;

    if v_inicio = 0 then
        v_inicio := length(v_texto) - position('<' in reverse(v_texto)) + 1;
        if v_inicio > length(v_texto) then
            v_inicio := length(v_texto) + 1;
        end if;
    end if;
    return query select false, (v_gravadas || ' mensagem(ns) gravada(s).')::text, substr(v_texto, v_inicio);
exception when others then
    return query select true, sqlerrm::text, ''::text;
end $$;
