/*
 * Pairs a sort-key selector expression with a direction flag; IsDescending defaults to false, so
 * sorting is ascending unless the constructor is told otherwise.
 */
using System;
using System.Linq.Expressions;

namespace Taltevan.GoData.Entities.Helpers
{
    public class SuOrderExpression<T>
    {
        public SuOrderExpression(Expression<Func<T, object>> expression, bool isDescending = false)
        {
            Expression = expression;
            IsDescending = isDescending;
        }
        public bool IsDescending { get; }

        public Expression<Func<T, object>> Expression { get; }
    }
}
