/*
 * Contract for a generic data store over entity type T: staging inserts, deletes and updates,
 * converting to and from transfer objects of another type, and building filterable queries.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace DatabaseOperationsLinqCore
{
    public interface IRepository<T>
    {
        void Insert(T entity);
        void Delete(T entity);
        void Update(T entity);
        void CreateFromDataTransferObject<U>(U DataTransferObject);
        void UpdateFromDataTransferObject<U>(U DataTransferObject);
        U GetDataTransferObject<U>(Expression<Func<T, bool>> Predicate)
            where U : class;

        IQueryable<T> SearchFor(Expression<Func<T, bool>> predicate);
        IQueryable<T> GetAll();
        /// <summary>
        /// Matches entities whose named property contains SearchValue.
        /// </summary>
        IQueryable<T> SearchByPartialString(string PropertyName, string SearchValue);        
    }
}
