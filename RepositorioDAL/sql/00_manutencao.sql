-- The maintenance schema: service registration, settings and log. fnc_schema_manutencao runs at
-- every settings load and creates what is missing.
create or replace function fnc_schema_manutencao() returns void language plpgsql as $$
begin
    create schema if not exists manutencao;

    create table if not exists manutencao.gerenciamentoservico (
        codigoservico integer primary key,
        nome varchar(100),
        descricao text
    );

    create table if not exists manutencao.gerenciamentoservico_parametro (
        codigoservico integer not null references manutencao.gerenciamentoservico,
        nomeparametro varchar(100) not null,
        descricaoparametro text,
        formatoparametro integer not null,
        valorparametro text,
        lista integer not null,
        visivel integer not null,
        primary key (codigoservico, nomeparametro)
    );

    create table if not exists manutencao.gerenciamentoservico_parametro_lista (
        codigoservico integer not null,
        nomeparametro varchar(100) not null,
        valorparametro text not null,
        primary key (codigoservico, nomeparametro, valorparametro),
        foreign key (codigoservico, nomeparametro) references manutencao.gerenciamentoservico_parametro
    );

    create table if not exists manutencao.logservico (
        sequencia bigint primary key,
        codigoservico integer not null,
        datahora timestamp not null,
        tipolog integer not null,
        rotina text,
        mensagem text,
        contexto text,
        tipodocumento integer,
        grupo integer,
        empresa integer,
        filial integer,
        unidade integer,
        diferenciadornumero integer,
        serie integer,
        numerosequencia bigint,
        cnpjcpfcodigoemissor varchar(14),
        dtemissao timestamp,
        chaveacesso varchar(44),
        computador text
    );
end $$;

-- The action a service runs once, on its first start.
create or replace function fnc_acao_servico(p_codigoservico integer) returns void language plpgsql as $$
begin
end $$;

-- The keys of manutencao.logservico.
create sequence if not exists public.logservico;

select fnc_schema_manutencao();
