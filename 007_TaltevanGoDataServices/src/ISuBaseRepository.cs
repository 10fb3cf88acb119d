/*
 * Generic repository contract for any class T: fetch by int id, page through rows, search by a
 * predicate expression, add or remove one or many, and SaveChanges yielding an int.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Taltevan.GoData.Entities.Model.ApiResponse;

namespace Taltevan.GoData.Services
{
    public interface ISuBaseRepository<T> where T : class
    {
        T GetById(int id);
        Task<SuPageResults<T>> GetAll(int pageNumber, int pageSize);
        IEnumerable<T> Find(Expression<Func<T, bool>> expression);
        Task Add(T entity);
        Task AddRange(IEnumerable<T> entities);
        void Remove(T entity);
        void RemoveRange(IEnumerable<T> entities);
        Task<int> SaveChanges();
    }
}
