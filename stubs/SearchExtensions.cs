// Stand-in for NinjaNye.SearchExtensions, which no registry serves here: only the string search that VehicleRepository calls.
using System;
using System.Linq;
using System.Linq.Expressions;

namespace NinjaNye.SearchExtensions
{
    public static class QueryableExtensions
    {
        public static QueryableStringSearch<T> Search<T>(this IQueryable<T> source, Expression<Func<T, string>> selector)
        {
            return new QueryableStringSearch<T>(source, selector);
        }
    }

    public class QueryableStringSearch<T>
    {
        private readonly IQueryable<T> source;
        private readonly Expression<Func<T, string>> selector;

        public QueryableStringSearch(IQueryable<T> source, Expression<Func<T, string>> selector)
        {
            this.source = source;
            this.selector = selector;
        }

        // Keeps the rows whose selected string contains every term, as a query that Entity Framework translates to SQL.
        public IQueryable<T> ContainingAll(params string[] terms)
        {
            var contains = typeof(string).GetMethod("Contains", new[] { typeof(string) });
            var result = source;
            foreach (var term in terms)
            {
                Expression<Func<string>> value = () => term; // a captured variable becomes a SQL parameter
                var body = Expression.Call(selector.Body, contains, value.Body);
                result = result.Where(Expression.Lambda<Func<T, bool>>(body, selector.Parameters));
            }
            return result;
        }
    }
}
