/*
 * Combines two predicate expressions into one lambda that is true only when both are true; a null
 * filter counts as no filter.
 */
using System.Linq.Expressions;

namespace Taltevan.GoData.Entities.Helpers
{
    public static class SuFilterHelper
    {
        public static Expression<System.Func<T, bool>> CombineFilters<T>(
            Expression<System.Func<T, bool>> filter1,
            Expression<System.Func<T, bool>> filter2)
        {
            // Both null gives null back.
            if (filter1 == null) return filter2;

            if (filter2 == null) return filter1;

            var parameter = Expression.Parameter(typeof(T), "x");

            // Invoke calls each original lambda on the shared parameter x, so neither body needs
            // rewriting.
            var andExpression = Expression.AndAlso(
                Expression.Invoke(filter1, parameter),
                Expression.Invoke(filter2, parameter));

            return Expression.Lambda<System.Func<T, bool>>(andExpression, parameter);
        }
    }
}
