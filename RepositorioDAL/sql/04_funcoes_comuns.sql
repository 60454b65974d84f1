-- Functions that several jobs call.

-- The last number given to each table within its key parts (text of the key values).
create table sequencia_tabela (
    tabela varchar(100) not null,
    chave text not null,
    ultimasequencia bigint not null,
    primary key (tabela, chave)
);

-- The next number of p_tabela within the key parts p_chave1..p_chave6 (NULL where unused),
-- from 1 on; concurrent callers get distinct numbers.
create or replace function fnc_sequence(p_tabela text, p_chave1 bigint, p_chave2 bigint, p_chave3 bigint, p_chave4 bigint, p_chave5 bigint, p_chave6 bigint)
returns table (sequencia bigint) language sql as $$
    insert into sequencia_tabela as s (tabela, chave, ultimasequencia)
        values (p_tabela, concat_ws('|', p_chave1, p_chave2, p_chave3, p_chave4, p_chave5, p_chave6), 1)
        on conflict (tabela, chave) do update set ultimasequencia = s.ultimasequencia + 1
        returning s.ultimasequencia;
$$;
