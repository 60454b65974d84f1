-- CleanService: the deletion schedules and the functions that delete by them.
create table agendamentodelecaoregistro (
    sequencia integer primary key,
    ativoinativo integer not null default 1,
    executardomingo integer not null default 0,
    executarsegunda integer not null default 0,
    executarterca integer not null default 0,
    executarquarta integer not null default 0,
    executarquinta integer not null default 0,
    executarsexta integer not null default 0,
    executarsabado integer not null default 0,
    hrexecucaoinicial timestamp not null,
    hrexecucaofinal timestamp not null,
    nometabela varchar(100) not null,
    campodatafiltro varchar(100) not null,
    qtddiapermanece integer not null,
    qtddelecaoregistro integer not null,
    segundointervalodelecao integer not null default 0,
    condicao text
);

-- The extra filter of a schedule: its condicao (none when empty).
create or replace function fnc_agendamentodelecaoregistro_montarcondicao(p_sequencia integer)
returns table (retorno boolean, mensagem text, condicao text) language plpgsql as $$
begin
    return query select true, 'Condição montada.'::text, a.condicao::text
        from agendamentodelecaoregistro a where a.sequencia = p_sequencia;
    if not found then
        return query select false, ('Agendamento ' || p_sequencia || ' não encontrado.')::text, null::text;
    end if;
end $$;

-- Deletes at most p_limite rows of p_tabela whose p_campodata is older than p_dias days and that
-- meet p_condicao; mensagem and linhasafetadas give how many.
create or replace function fnc_delecaodinamica_registro(p_tabela text, p_campodata text, p_dias integer, p_limite integer, p_condicao text, p_flag boolean)
returns table (retorno boolean, mensagem text, linhasafetadas integer) language plpgsql as $$
declare
    v_tabela regclass := to_regclass(p_tabela);
    v_linhas integer;
begin
    if v_tabela is null then
        return query select false, ('Tabela ' || p_tabela || ' não encontrada.')::text, 0;
        return;
    end if;
    execute format('delete from %s where ctid in (select ctid from %s where %I < now() - make_interval(days => $1)%s limit $2)',
        v_tabela, v_tabela, p_campodata,
        case when coalesce(p_condicao, '') = '' then '' else ' and (' || p_condicao || ')' end)
        using p_dias, p_limite;
    get diagnostics v_linhas = row_count;
    return query select true, v_linhas::text, v_linhas;
exception when others then
    return query select false, sqlerrm::text, 0;
end $$;
