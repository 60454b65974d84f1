-- Pelvivio_XMLDISTRIBUICAOService (CopiaXmlDistribuicao): the distribution XML of a document.

-- fnc_documentoeletronico_exportarxml(tipodocumento, chaveacesso, opcao) -> conteudoxml, from
-- xmldocumentoeletronico (the newest row of that type and key):
--   opcao 1: the stored authorised XML (conteudoxml) as it is.
--   opcao 2: the cancellation event. Its XML is not stored: IncluirXmlDocumentoEletronico keeps
--     only dtcancelamento, numeroprotocolocancelamento and motivocancelamento from it. They are
--     put back into the same event shape that method reads them from: procEventoCTe/eventoCTe/
--     infEvento (chCTe, dhEvento, tpEvento 110111, detEvento/evCancCTe/nProt, xJust) for a CT-e
--     (6), procEventoNFe/evento/infEvento (chNFe, ..., detEvento/nProt, xJust) for any other
--     type. No row when the document has no cancellation: the caller then fails the item.
create or replace function public.fnc_documentoeletronico_exportarxml(ptipodocumento integer, pchaveacesso varchar, popcao integer)
returns table (conteudoxml text)
language sql stable as $$
    select case when popcao = 1 then x.conteudoxml
           when x.tipodocumento = 6 then
               xmlelement(name "procEventoCTe", xmlattributes('http://www.portalfiscal.inf.br/cte' as xmlns, x.versaolayout as versao),
                   xmlelement(name "eventoCTe", xmlattributes(x.versaolayout as versao),
                       xmlelement(name "infEvento",
                           xmlelement(name "chCTe", x.chaveacesso),
                           xmlelement(name "dhEvento", to_char(x.dtcancelamento, 'YYYY-MM-DD"T"HH24:MI:SS')),
                           xmlelement(name "tpEvento", '110111'),
                           xmlelement(name "detEvento", xmlattributes(x.versaolayout as "versaoEvento"),
                               xmlelement(name "evCancCTe",
                                   xmlelement(name "descEvento", 'Cancelamento'),
                                   xmlelement(name "nProt", x.numeroprotocolocancelamento),
                                   xmlelement(name "xJust", x.motivocancelamento))))))::text
           else
               xmlelement(name "procEventoNFe", xmlattributes('http://www.portalfiscal.inf.br/nfe' as xmlns, x.versaolayout as versao),
                   xmlelement(name "evento", xmlattributes(x.versaolayout as versao),
                       xmlelement(name "infEvento",
                           xmlelement(name "chNFe", x.chaveacesso),
                           xmlelement(name "dhEvento", to_char(x.dtcancelamento, 'YYYY-MM-DD"T"HH24:MI:SS')),
                           xmlelement(name "tpEvento", '110111'),
                           xmlelement(name "detEvento", xmlattributes(x.versaolayout as versao),
                               xmlelement(name "descEvento", 'Cancelamento'),
                               xmlelement(name "nProt", x.numeroprotocolocancelamento),
                               xmlelement(name "xJust", x.motivocancelamento)))))::text
           end
    from public.xmldocumentoeletronico x
    where x.tipodocumento = ptipodocumento
      and x.chaveacesso = pchaveacesso
      and (popcao = 1 or x.numeroprotocolocancelamento is not null)
    order by x.sequencia desc
    limit 1
$$;
