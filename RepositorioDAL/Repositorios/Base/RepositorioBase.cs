using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Repositorio.DAL.Contexto;

namespace Repositorio.DAL.Repositorios.Base
{
    /// <summary>
    /// The table of entity T. Each instance owns its context and connection. The Transaction*
    /// forms work on the ctx of a Transaction instead.
    /// </summary>
    public abstract class RepositorioBase<T> : IDisposable where T : class
    {
        protected RepositorioContexto ctx;

        protected RepositorioBase() : this((Action<string>)null) { }

        /// <summary>
        /// Used by the settings and log classes themselves: the SQL goes to no log.
        /// </summary>
        protected RepositorioBase(bool pSemLog) : this((Action<string>)null) { }

        /// <summary>
        /// pLog receives the SQL of each command this instance runs.
        /// </summary>
        protected RepositorioBase(Action<string> pLog)
        {
            ctx = new RepositorioContexto(pLog);
        }

        public IQueryable<T> Get(Expression<Func<T, bool>> filtro)
        {
            return TransactionGet(ctx, filtro);
        }

        public IQueryable<T> GetAll()
        {
            return ctx.Set<T>();
        }

        public T Find(params object[] chaves)
        {
            return TransactionFind(ctx, chaves);
        }

        public void Adicionar(T entidade)
        {
            TransactionAdicionar(ctx, entidade);
        }

        public void Atualizar(T entidade)
        {
            TransactionAtualizar(ctx, entidade);
        }

        /// <summary>
        /// Only the named columns are written.
        /// </summary>
        public void Atualizar(T entidade, params string[] campos)
        {
            var entrada = ctx.Entry(entidade);
            if (entrada.State == EntityState.Detached) ctx.Set<T>().Attach(entidade);
            foreach (var campo in campos) entrada.Property(campo).IsModified = true;
        }

        public void Excluir(T entidade)
        {
            ctx.Set<T>().Remove(entidade);
        }

        public void Excluir(Expression<Func<T, bool>> filtro)
        {
            ctx.Set<T>().RemoveRange(ctx.Set<T>().Where(filtro));
        }

        public void SaveAll()
        {
            TransactionSaveAll(ctx);
        }

        /// <summary>
        /// The next value of the sequence schema.nome.
        /// </summary>
        public long Sequence(string nome, string schema)
        {
            return NextVal(nome, schema);
        }

        public long NextVal(string sequencia, string schema)
        {
            return TransactionNextVal(ctx, sequencia, schema);
        }

        public IQueryable<T> TransactionGet(RepositorioContexto contexto, Expression<Func<T, bool>> filtro)
        {
            return contexto.Set<T>().Where((Expression<Func<T, bool>>)new TraducaoFiltro().Visit(filtro));
        }

        public T TransactionFind(RepositorioContexto contexto, params object[] chaves)
        {
            return contexto.Set<T>().Find(chaves);
        }

        public void TransactionAdicionar(RepositorioContexto contexto, T entidade)
        {
            contexto.Set<T>().Add(entidade);
        }

        public void TransactionAtualizar(RepositorioContexto contexto, T entidade)
        {
            contexto.Set<T>().Update(entidade);
        }

        public void TransactionSaveAll(RepositorioContexto contexto)
        {
            contexto.SaveChanges();
        }

        public long TransactionNextVal(RepositorioContexto contexto, string sequencia, string schema)
        {
            return Convert.ToInt64(ComandoSQL.Escalar(contexto, "select nextval(@p0)", schema + "." + sequencia));
        }

        public void Dispose()
        {
            ctx.Dispose();
        }

        /// <summary>
        /// EF Core does not translate a list built inside a filter,
        /// "new List&lt;string&gt; { x.a, x.b }.Contains(v)": it becomes "x.a == v || x.b == v".
        /// EF Core 3.1 sends "(int)e" of an enum variable e as the enum, which Npgsql cannot write:
        /// it becomes a call of "() =&gt; (int)e", which EF Core sends as its int.
        /// </summary>
        private class TraducaoFiltro : ExpressionVisitor
        {
            protected override Expression VisitUnary(UnaryExpression node)
            {
                var variavel = node.Operand;
                while (variavel is MemberExpression) variavel = ((MemberExpression)variavel).Expression;
                if (node.NodeType != ExpressionType.Convert || !node.Operand.Type.IsEnum || !(variavel is ConstantExpression))
                    return base.VisitUnary(node);
                return Expression.Invoke(Expression.Constant(Expression.Lambda(node).Compile()));
            }

            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                var lista = node.Object as ListInitExpression;
                if (node.Method.Name != "Contains" || lista == null) return base.VisitMethodCall(node);
                var valor = Visit(node.Arguments[0]);
                return lista.Initializers.Select(i => (Expression)Expression.Equal(Visit(i.Arguments[0]), valor)).Aggregate(Expression.OrElse);
            }
        }
    }
}
