-- PelvivioAuditoria: the system version, the raw audit rows, their detail rows and the control
-- row of each audited table.
--
-- The design, in its plainest form:
-- * aboutvalsalio: one row, the system version (versaosistema.releasesistema.subreleasesistema).
-- * auditoria: the raw audit rows, one per inserted, updated or deleted row of an audited table,
--   written by the trigger trg_auditoria (fnc_auditoria_registrar): a global sequencia, the
--   table's name, operacao ('I', 'U', 'D'), data, and the row's old and new values as jsonb
--   (valoranterior is null for 'I', valornovo is null for 'D').
-- * auditoriadetalhe: one row per changed column of a raw row (campo, its old and new value as
--   text), with the raw row's sequencia, tabela, operacao and data.
-- * auditoriadetalhe_controle: one row per audited table (tabela is the table's name, as the
--   trigger sees it): ativo (audited and detailed), modificado (its trigger must be applied
--   again), ultimasequencia (the last raw row of the table already detailed, 0 for none).

create table aboutvalsalio (
    codigo integer primary key,
    versaosistema varchar(10),
    releasesistema varchar(10),
    subreleasesistema varchar(10)
);

create table auditoria (
    sequencia bigserial primary key,
    tabela varchar(100) not null,
    operacao char(1) not null,
    data timestamp not null default now(),
    valoranterior jsonb,
    valornovo jsonb
);

create table auditoriadetalhe (
    sequencia bigint not null,
    campo varchar(100) not null,
    tabela varchar(100) not null,
    operacao char(1) not null,
    data timestamp not null,
    valoranterior text,
    valornovo text,
    primary key (sequencia, campo)
);

create table auditoriadetalhe_controle (
    tabela varchar(100) primary key,
    ultimasequencia bigint not null default 0,
    modificado boolean not null default true,
    ativo boolean not null default true
);

-- The trigger function of an audited table: one raw audit row per changed row.
create or replace function fnc_auditoria_registrar() returns trigger language plpgsql as $$
begin
    insert into auditoria (tabela, operacao, valoranterior, valornovo)
        values (tg_table_name, left(tg_op, 1),
            case when tg_op <> 'INSERT' then to_jsonb(old) end,
            case when tg_op <> 'DELETE' then to_jsonb(new) end);
    return null;
end $$;

-- AtualizarEstruturaTabela, after a change of the system version: every table's trigger is to be
-- applied again (its table may have been rebuilt by the update).
create or replace function fnc_atualizar_estrutura_auditoria() returns void language plpgsql as $$
begin
    update auditoriadetalhe_controle set modificado = true;
end $$;

-- Applies a table's audit schema: its trigger trg_auditoria, there if the table is ativo, and
-- clears modificado. On failure erro is true, mensagem says why and modificado stays set.
create or replace function fnc_atualizar_esquema_auditoria(p_tabela text)
returns table (erro boolean, mensagem text) language plpgsql as $$
declare
    v_tabela regclass := to_regclass(p_tabela);
begin
    if v_tabela is null then
        return query select true, ('Tabela ' || p_tabela || ' não encontrada.')::text;
        return;
    end if;
    execute format('drop trigger if exists trg_auditoria on %s', v_tabela);
    if (select c.ativo from auditoriadetalhe_controle c where c.tabela = p_tabela) then
        execute format('create trigger trg_auditoria after insert or update or delete on %s for each row execute function fnc_auditoria_registrar()', v_tabela);
    end if;
    update auditoriadetalhe_controle set modificado = false where tabela = p_tabela;
    return query select false, ('Esquema de auditoria da tabela ' || p_tabela || ' atualizado.')::text;
exception when others then
    return query select true, sqlerrm::text;
end $$;

-- Turns the next chunk (at most 1000) of p_tabela's raw audit rows, from p_sequencia on, into
-- detail rows: one per column whose old and new values differ. Rows up to the control row's
-- ultimasequencia are already detailed and never read again; ultimasequencia then holds the last
-- row of the chunk. Returns the sequencia the next chunk starts from, or 0 when none is left.
-- p_flag: every caller passes true; its meaning is not stated, and it is not used.
create or replace function fnc_autoria_detalhe(p_sequencia bigint, p_tabela text, p_flag boolean)
returns table (proximasequencia bigint) language plpgsql as $$
declare
    v_inicio bigint;
    v_fim bigint;
begin
    select greatest(p_sequencia, c.ultimasequencia + 1) into v_inicio
        from auditoriadetalhe_controle c where c.tabela = p_tabela;
    select max(s.sequencia) into v_fim from (select a.sequencia from auditoria a
        where a.tabela = p_tabela and a.sequencia >= v_inicio order by a.sequencia limit 1000) s;
    if v_fim is null then
        return query select 0::bigint;
        return;
    end if;

    insert into auditoriadetalhe (sequencia, campo, tabela, operacao, data, valoranterior, valornovo)
        select a.sequencia, k.campo, a.tabela, a.operacao, a.data, a.valoranterior ->> k.campo, a.valornovo ->> k.campo
        from auditoria a, jsonb_object_keys(coalesce(a.valornovo, a.valoranterior)) k(campo)
        where a.tabela = p_tabela and a.sequencia between v_inicio and v_fim
            and (a.valoranterior -> k.campo) is distinct from (a.valornovo -> k.campo);
    update auditoriadetalhe_controle set ultimasequencia = v_fim where tabela = p_tabela;

    return query select case when exists (select 1 from auditoria a where a.tabela = p_tabela and a.sequencia > v_fim)
        then v_fim + 1 else 0 end;
end $$;
