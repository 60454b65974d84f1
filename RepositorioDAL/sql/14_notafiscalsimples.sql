-- PelvivioNotaFiscalSimples: the functions that PelvivioProcessaDocumentoPendente calls while it
-- turns a pending pre-invoice into a notafiscalsimples (30 toll or other outside supplier, 31
-- internal fuelling).
--
-- A vehicle's odometer readings are the marcador of its invoices (notafiscalsimples of the same
-- grupo and empresa, any branch or type); 0 or null is no reading (toll invoices carry 0). The
-- reading before an invoice is the highest of the vehicle's other invoices dated on or before
-- its day. Arguments that every caller passes as NULL or as a fixed value, whose meaning the
-- code does not state, are named p_argN and not used.

-- The accounting lock of a unit at a date: 'S' when the user may change the document, 'N' with
-- the reason when the lock refuses it. No accounting periods are kept in this database, so no
-- document is locked: 'S' and no message. (PostgreSQL keeps 63 characters of the first column's
-- name; the data layer fills the member whose name begins with them.)
create or replace function fnc_verifica_bloqueio_contabilidade(p_tipodocumento integer, p_grupo integer, p_empresa integer,
    p_filial integer, p_unidade integer, p_arg6 integer, p_arg7 integer, p_arg8 integer, p_arg9 integer, p_data date,
    p_arg11 integer, p_arg12 integer, p_arg13 integer, p_arg14 integer, p_arg15 integer, p_codigousuario integer,
    p_arg17 integer, p_arg18 integer, p_arg19 integer, p_arg20 integer, p_arg21 integer, p_arg22 integer, p_arg23 integer)
returns table (usuariopossuiacessoespecialdocumentoparaalterarignorandobloqueiocontabilidade varchar, mensagem text)
language sql as $$
    select 'S'::varchar, null::text;
$$;

-- The tractor that pulls p_veiculo at p_data, as PelvivioProcessaDocumentoPendente.BuscaCavalo
-- finds it: the vehicle an attachment belongs to, or for a vehicle without traction (and not of
-- padrao 11) the tractor of the latest valid manifest (numero below 1000000, not cancelled,
-- semaforo 1) up to that day that carries it; then the rebocado links up to a traction vehicle.
-- placa is null when the vehicle is its own tractor, or when a vehicle, its type or the
-- manifest is missing.
create or replace function fnc_busca_cavalo(p_veiculo varchar, p_grupo integer, p_empresa integer, p_data date)
returns table (placa varchar) language plpgsql as $$
declare
    v_retorno varchar := coalesce((select a.veiculo from veiculo_anexo a where a.anexo = p_veiculo limit 1), p_veiculo);
    v_veiculo veiculo;
    v_tipo tipoveiculo;
begin
    select * into v_veiculo from veiculo v where v.placa = p_veiculo;
    select * into v_tipo from tipoveiculo t where t.codigo = v_veiculo.tipoveiculo;
    if v_tipo.codigo is null then
        return query select null::varchar;
        return;
    end if;
    if v_tipo.tracao is distinct from 1 and v_tipo.padrao is distinct from 11 then
        select m.veiculo into v_retorno from manifesto m
            where m.grupo = p_grupo and m.empresa = p_empresa and p_veiculo in (m.veiculo, m.carreta1, m.carreta2, m.carreta3)
              and m.dtemissao::date <= p_data and m.numero < 1000000 and m.dtcancelamento is null and m.semaforo = 1
            order by m.dtemissao desc limit 1;
        if not found then
            return query select null::varchar;
            return;
        end if;
    end if;
    if coalesce(v_retorno, '') <> '' then
        loop
            select * into v_veiculo from veiculo v where v.placa = v_retorno;
            select * into v_tipo from tipoveiculo t where t.codigo = v_veiculo.tipoveiculo;
            if v_tipo.codigo is null then
                return query select null::varchar;
                return;
            end if;
            exit when v_tipo.tracao = 1 or coalesce(v_veiculo.rebocado, '') = '';
            v_retorno := v_veiculo.rebocado;
        end loop;
    end if;
    return query select nullif(v_retorno, p_veiculo)::varchar;
end $$;

-- The vehicle's reading before the invoice (p_filial, p_unidade, p_diferenciadorsequencia,
-- p_sequencia) dated p_data; 0 when it has none. p_tipodocumento, p_serie and p_cnpjcpfcodigo
-- name the document; invoices of every type hold readings, so they do not narrow the search, nor
-- does the invoice's own reading p_marcador.
create or replace function fnc_busca_marcador_veiculo(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_diferenciadorsequencia integer, p_sequencia integer, p_veiculo varchar, p_marcador integer, p_tipodocumento integer,
    p_data date, p_serie integer, p_cnpjcpfcodigo varchar)
returns table (marcadorveiculo integer) language sql as $$
    select coalesce(max(n.marcador), 0) from notafiscalsimples n
        where n.grupo = p_grupo and n.empresa = p_empresa and n.veiculo = p_veiculo and n.marcador > 0 and n.dtemissao::date <= p_data
          and (n.filial, n.unidade, n.diferenciadorsequencia, n.sequencia) <> (p_filial, p_unidade, p_diferenciadorsequencia, p_sequencia);
$$;

-- The distance since the earlier reading p_marcadoranterior: 0 when there is none (0).
create or replace function fnc_marcador_calculadiferenca(p_arg1 integer, p_arg2 integer, p_arg3 integer, p_arg4 integer,
    p_marcador integer, p_arg6 integer, p_marcadoranterior integer, p_veiculo varchar)
returns table (diferencamarcador integer) language sql as $$
    select case when p_marcadoranterior > 0 then p_marcador - p_marcadoranterior else 0 end;
$$;

-- Checks and advances a fuel pump's meter. No pumps are kept in this database: nothing to do.
create or replace function fnc_verificamarcacaobomba(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_bombacombustivel integer, p_quantidade numeric, p_arg7 integer)
returns void language plpgsql as $$
begin
end $$;

-- Moves the vehicle's tyres by its new reading. No tyres are kept in this database: nothing to do.
create or replace function fnc_pneu_atualizamovimento(p_grupo integer, p_empresa integer, p_filial integer, p_veiculo varchar,
    p_tipodocumento integer, p_empresalocado integer, p_filiallocado integer, p_unidadelocado integer,
    p_diferenciadorsequencia integer, p_arg10 integer, p_sequencia integer, p_arg12 integer, p_data date,
    p_sequenciaitem integer, p_marcadorbombacombustivel bigint, p_tipoveiculo varchar)
returns void language plpgsql as $$
begin
end $$;

-- The fuel figures of an invoice, from its items and the vehicle's readings:
-- quantidadetotalcombustivel, the sum of its fuel items (those with a tipocombustivel);
-- marcadorveiculo, the vehicle's reading before it (0 for none); mediaconsumo, the distance from
-- that reading to p_marcador per unit of fuel (0 without both readings or without fuel). The
-- invoice carries no refrigeration fuel of its own, so the refrigeration figures are 0. The
-- values and p_mediaconsumofabrica do not enter these figures.
create or replace function fnc_calcula_notafiscalsimplesinterna(p_grupo integer, p_empresa integer, p_filial integer,
    p_unidade integer, p_diferenciadorsequencia integer, p_sequencia integer, p_valortotal numeric, p_valordesconto numeric,
    p_valorapagar numeric, p_marcador integer, p_marcadorrefrigeracao integer, p_mediaconsumofabrica numeric,
    p_veiculo varchar, p_data date)
returns table (quantidadetotalcombustivel numeric, mediaconsumo numeric, mediaconsumorefrigeracao numeric,
    marcadorveiculo integer, diferencamarcadorrefrigeracao integer) language sql as $$
    select q.quantidade,
           case when a.anterior > 0 and p_marcador > 0 and q.quantidade > 0 then round((p_marcador - a.anterior) / q.quantidade, 4) else 0 end,
           0::numeric, a.anterior, 0
    from (select coalesce(sum(i.quantidade), 0) quantidade from notafiscalsimples_item i
            where i.grupo = p_grupo and i.empresa = p_empresa and i.filial = p_filial and i.unidade = p_unidade
              and i.diferenciadorsequencia = p_diferenciadorsequencia and i.sequencia = p_sequencia and i.tipocombustivel is not null) q,
         fnc_busca_marcador_veiculo(p_grupo, p_empresa, p_filial, p_unidade, p_diferenciadorsequencia, p_sequencia,
            p_veiculo, p_marcador, null, p_data, null, null) a(anterior);
$$;

-- The same figures for an invoice of an outside supplier; the refrigeration reading before it
-- is 0, as it has none. p_arg15 and p_arg16: the caller passes 2 and 0.
create or replace function fnc_calcula_notafiscalsimplesexterna(p_grupo integer, p_empresa integer, p_filial integer,
    p_unidade integer, p_diferenciadorsequencia integer, p_sequencia integer, p_valortotal numeric, p_valordesconto numeric,
    p_valorapagar numeric, p_marcador integer, p_marcadorrefrigeracao integer, p_mediaconsumofabrica numeric,
    p_veiculo varchar, p_data date, p_arg15 integer, p_arg16 integer)
returns table (quantidadetotalcombustivel numeric, mediaconsumo numeric, mediaconsumorefrigeracao numeric,
    marcadoranteriorrefrigeracao integer, diferencamarcadorrefrigeracao integer) language sql as $$
    select c.quantidadetotalcombustivel, c.mediaconsumo, c.mediaconsumorefrigeracao, 0, c.diferencamarcadorrefrigeracao
    from fnc_calcula_notafiscalsimplesinterna(p_grupo, p_empresa, p_filial, p_unidade, p_diferenciadorsequencia, p_sequencia,
        p_valortotal, p_valordesconto, p_valorapagar, p_marcador, p_marcadorrefrigeracao, p_mediaconsumofabrica, p_veiculo, p_data) c;
$$;

-- The payable title and instalments of an invoice. No payables are kept in this database:
-- nothing to do.
create or replace function fnc_contaapagar(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_fornecedor varchar, p_dtemissao date, p_diferenciadorsequencia integer, p_arg8 integer, p_sequencia integer,
    p_tipodocumento integer, p_reduzido integer, p_arg12 integer, p_arg13 integer, p_arg14 integer,
    p_condicaopagamento integer, p_dtvencimento date, p_valorapagar numeric, p_arg18 numeric, p_arg19 integer,
    p_arg20 integer, p_arg21 integer, p_codigousuario integer, p_arg23 integer, p_arg24 integer, p_arg25 integer,
    p_numero varchar, p_arg27 integer, p_tipotitulo integer, p_formapagamento integer)
returns void language plpgsql as $$
begin
end $$;

-- Refuses the reading p_marcador of vehicle p_placa at p_data when it does not fit the vehicle's
-- other readings: one on or before that day is higher, or a later one is lower. mensagem is
-- null when it fits.
create or replace function fnc_bloqueiokm_maior(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_placa varchar, p_data date, p_marcador integer, p_arg8 integer, p_arg9 integer, p_diferenciadorsequencia integer,
    p_sequencia integer)
returns table (mensagem text) language sql as $$
    select (select format('Marcador %s do veículo %s incompatível com o marcador %s da nota %s de %s.',
                          p_marcador, p_placa, n.marcador, n.numero, to_char(n.dtemissao, 'DD/MM/YYYY'))
            from notafiscalsimples n
            where n.grupo = p_grupo and n.empresa = p_empresa and n.veiculo = p_placa and n.marcador > 0
              and (n.filial, n.unidade, n.diferenciadorsequencia, n.sequencia) <> (p_filial, p_unidade, p_diferenciadorsequencia, p_sequencia)
              and ((n.dtemissao::date <= p_data and n.marcador > p_marcador) or (n.dtemissao::date > p_data and n.marcador < p_marcador))
            order by n.dtemissao limit 1);
$$;

-- After an invoice dated p_data, the reading before each later invoice of its vehicle and the
-- distance from it (marcadoranterior, diferencamarcador) are worked out again. p_tipodocumento
-- names the document; both types are invoices.
create or replace function fnc_notafiscalsimples_recalcula_odometro(p_tipodocumento integer, p_grupo integer, p_empresa integer,
    p_arg4 integer, p_data date, p_arg6 integer, p_filial integer, p_unidade integer, p_diferenciadorsequencia integer,
    p_sequencia integer)
returns void language sql as $$
    update notafiscalsimples n set (marcadoranterior, diferencamarcador) = (
        select coalesce(max(o.marcador), 0), n.marcador - coalesce(max(o.marcador), n.marcador) from notafiscalsimples o
        where o.grupo = n.grupo and o.empresa = n.empresa and o.veiculo = n.veiculo and o.marcador > 0
          and o.dtemissao::date <= n.dtemissao::date
          and (o.filial, o.unidade, o.diferenciadorsequencia, o.sequencia) <> (n.filial, n.unidade, n.diferenciadorsequencia, n.sequencia))
    from notafiscalsimples d
    where d.grupo = p_grupo and d.empresa = p_empresa and d.filial = p_filial and d.unidade = p_unidade
      and d.diferenciadorsequencia = p_diferenciadorsequencia and d.sequencia = p_sequencia
      and n.grupo = d.grupo and n.empresa = d.empresa and n.veiculo = d.veiculo and n.marcador > 0 and n.dtemissao::date > p_data;
$$;

-- Sets the invoice's semaforo (1: released).
create or replace function fnc_trocasemaforo_notafiscalsimples(p_grupo integer, p_empresa integer, p_filial integer,
    p_unidade integer, p_diferenciadorsequencia integer, p_sequencia integer, p_semaforo integer, p_codigousuario integer,
    p_arg9 integer)
returns void language sql as $$
    update notafiscalsimples set semaforo = p_semaforo
        where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
          and diferenciadorsequencia = p_diferenciadorsequencia and sequencia = p_sequencia;
$$;

-- The final processing of an invoice (its stock and accounting). Neither is kept in this
-- database: nothing to do.
create or replace function fnc_notafiscalsimples(p_grupo integer, p_empresa integer, p_filial integer, p_unidade integer,
    p_diferenciadorsequencia integer, p_sequencia integer, p_codigousuario integer, p_operacao varchar, p_arg9 integer,
    p_arg10 integer, p_tipodocumento integer, p_tabela varchar, p_arg13 integer)
returns void language plpgsql as $$
begin
end $$;

-- Undoes an invoice generated from a pre-invoice: deletes it and its items.
create or replace function fnc_prenotafiscalsimples_processa(p_grupo integer, p_empresa integer, p_filial integer,
    p_unidade integer, p_diferenciadorsequencia integer, p_sequencia integer)
returns void language sql as $$
    delete from notafiscalsimples_item
        where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
          and diferenciadorsequencia = p_diferenciadorsequencia and sequencia = p_sequencia;
    delete from notafiscalsimples
        where grupo = p_grupo and empresa = p_empresa and filial = p_filial and unidade = p_unidade
          and diferenciadorsequencia = p_diferenciadorsequencia and sequencia = p_sequencia;
$$;
