/*
 * Supplies shared data access for repositories built on one database context: thin wrappers over
 * the entity set for add, find, remove and save, plus a paging pipeline. Derived classes implement
 * GetAll, usually by handing a query to one of the two ExecutePagingResultAsync overloads. Both
 * overloads funnel into one internal method that filters, counts, orders, slices the page and
 * wraps it with pagination metadata. Add, AddRange and Remove only change what the context tracks,
 * so nothing reaches the database until SaveChanges runs, and SaveChanges reports failure as -1
 * rather than throwing.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Taltevan.GoData.Data;
using Taltevan.GoData.Entities.Helpers;
using Taltevan.GoData.Entities.Model.ApiResponse;
using Taltevan.GoData.LoggerService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Taltevan.GoData.Services
{

    public abstract class SuBaseRepository<T> : ISuBaseRepository<T> where T : class
    {
        protected readonly SuGoDataDBContexts _applicationDBContext;
        protected readonly ISuLoggerManager _logger;

        protected readonly IMapper _mapper;
        public abstract Task<SuPageResults<T>> GetAll(int pageNumber, int pageSize);
        /// <summary>
        /// orderBy is typed object so one body can serve both overloads; a value that is neither an
        /// order expression nor a string is ignored, and the query stays unordered.
        /// </summary>
        private async Task<SuPageResults<T>> ExecutePagingResultAsyncInternal(IQueryable<T> query, int pageNumber, int pageSize, Expression<Func<T, bool>> filter, object orderBy)
        {
            if (filter != null)
            {
                query = query.Where(filter);
            }

            // Counted after the filter but before ordering and slicing, so the total covers every
            // matching row, not just the current page.
            var totalCount = await query.CountAsync();
            // Check and apply order
            if (orderBy != null)
            {
                // Check if orderBy is an expression or a string
                if (orderBy is SuOrderExpression<T> expressionOrder)
                {
                    // Apply order by using the expression
                    query = expressionOrder.IsDescending
                        ? query.OrderByDescending(expressionOrder.Expression)
                        : query.OrderBy(expressionOrder.Expression);
                }
                else if (orderBy is string orderByString)
                {
                    // Apply order by using the string
                    query = query.OrderBy(orderByString);
                }
            }

            // Pages are 1-based: with pageNumber 3 and pageSize 20 the query skips 40 rows and
            // takes rows 41 to 60. A page past the end gives an empty list while totalCount still
            // holds the full count.
            var data = await query.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToListAsync();

            return PageResults(totalCount, pageSize, pageNumber, data);
        }
        private SuPageResults<T> PageResults(int totalCount, int pageSize, int pageNumber, List<T> items)
        {
            var pagination = new SuPaginationMetaData(totalCount, pageSize, pageNumber);

            return new SuPageResults<T>
            {
                Items = items,
                Pagination = pagination
            };
        }
        /// <summary>
        /// Calls that pass only query, page number and size bind here, because the string overload
        /// has no defaults; a null order leaves the rows unsorted.
        /// </summary>
        protected async Task<SuPageResults<T>> ExecutePagingResultAsync(IQueryable<T> query, int pageNumber, int pageSize, SuOrderExpression<T> orderBy = null, Expression<Func<T, bool>> filter = null)
        {
            return await ExecutePagingResultAsyncInternal(query, pageNumber, pageSize, filter, orderBy);
        }

        /// <summary>
        /// Takes an order string, parsed at run time by System.Linq.Dynamic.Core. The filter
        /// argument must be supplied, but null is accepted and skips filtering.
        /// </summary>
        protected async Task<SuPageResults<T>> ExecutePagingResultAsync(IQueryable<T> query, int pageNumber, int pageSize, string orderBy, Expression<Func<T, bool>> filter)
        {
            return await ExecutePagingResultAsyncInternal(query, pageNumber, pageSize, filter, orderBy);
        }
        /// <summary>
        /// Builds a page with no items and a total of zero that still carries the requested page
        /// number and size, without querying the database.
        /// </summary>
        protected SuPageResults<T> ReturnEmptyPagingResult(int pageNumber, int pageSize)
        {
            var items = new List<T>();
            return PageResults(0, pageSize, pageNumber, items);
        }
        public SuBaseRepository(SuGoDataDBContexts applicationDBContext, ISuLoggerManager logger, IMapper mapper)
        {
            try
            {
                _applicationDBContext = applicationDBContext ?? throw new ArgumentNullException(nameof(applicationDBContext));
                _logger = logger;
                _mapper = mapper;
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to initialize base repository : {ex.Message}");
            }
        }
        /// <summary>
        /// Only starts tracking the entity as added; the insert happens on the next SaveChanges.
        /// </summary>
        public async Task Add(T entity)
        {
            try
            {
                // Failures are logged and rethrown, so callers learn that the entity is not tracked.
                await _applicationDBContext.Set<T>().AddAsync(entity);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to add entity: {ex.Message}");
                throw;
            }
        }

        public async Task AddRange(IEnumerable<T> entities)
        {
            try
            {
                await _applicationDBContext.Set<T>().AddRangeAsync(entities);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to add range entity: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// The filter stays a deferred query until it is enumerated; further LINQ on the returned
        /// IEnumerable runs in memory rather than in the database.
        /// </summary>
        public IEnumerable<T> Find(Expression<Func<T, bool>> expression)
        {
            return _applicationDBContext.Set<T>().Where(expression);
        }

        public T GetById(int id)
        {
            // Find returns an entity the context already tracks without querying, otherwise loads
            // it by key, and gives null when none exists; it expects a single int primary key.
            return _applicationDBContext.Set<T>().Find(id);
        }

        public void Remove(T entity)
        {
            // Only marks the entity for deletion; the row is removed on the next SaveChanges.
            _applicationDBContext.Set<T>().Remove(entity);
        }

        public void RemoveRange(IEnumerable<T> entities)
        {
            _applicationDBContext.Set<T>().RemoveRange(entities);
        }

        public async Task<int> SaveChanges()
        {
            try
            {
                return await _applicationDBContext.SaveChangesAsync();

            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to SaveChanges in base repository : {ex.Message}");
                // -1 signals a logged failure and differs from 0, which means nothing needed
                // saving; callers compare the result with zero.
                return -1;
            }
        }
    }

}
