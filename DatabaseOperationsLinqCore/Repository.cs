/*
 * Wraps an Entity Framework Core DbContext and the DbSet for T so callers work through one generic
 * class. Insert, Delete and Update only stage changes in the context's change tracker, and nothing
 * is written until the context is saved elsewhere. The transfer-object methods use reflection and
 * Copy.CopyCommonProperties to move values between entities and objects of another type, and the
 * query methods return deferred IQueryable results built on SearchFor.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using HelperClassesCore;

namespace DatabaseOperationsLinqCore
{
    public class Repository<T> : IRepository<T> where T : class
    {
        protected DbSet<T> DatabaseSet;
        protected DbContext DataContext;

        /// <summary>
        /// Caches the set for T; both fields refer to the same context, so staged changes and
        /// queries share its tracker.
        /// </summary>
        public Repository(DbContext dataContext)
        {
            this.DatabaseSet = dataContext.Set<T>();
            this.DataContext = dataContext;
        }

        public virtual void Insert(T entity)
        {
            if (entity != null)
            {
                DatabaseSet.Add(entity);
            }
        }

        public virtual void Delete(T entity)
        {
            if (entity != null)
            {
                DatabaseSet.Remove(entity);
            }
        }

        /// <summary>
        /// Attaches the entity and marks it Modified, so saving writes all its columns, not just
        /// those that changed.
        /// </summary>
        public virtual void Update(T entity)
        {
            var EntityTracker = DataContext.Entry(entity);

            if (EntityTracker != null)
            {
                DataContext.Set<T>().Attach(entity);
                EntityTracker.State = EntityState.Modified;
            }
            else
            {
                Insert(entity);
            }
        }

        public virtual void CreateFromDataTransferObject<U>(U DataTransferObject)
        {
            throw new NotImplementedException("Not Implemented");
        }

        public virtual void UpdateFromDataTransferObject<U>(U DataTransferObject)
        {
            // Reads a public property named Id from the transfer object by reflection and uses its
            // value as the key for Find.
            var ExistingEntity = DatabaseSet.Find(DataTransferObject.GetType().GetProperty("Id").GetValue(DataTransferObject, null));
            if (ExistingEntity != null)
            {
                Copy.CopyCommonProperties(DataTransferObject, ref ExistingEntity);
                Update(ExistingEntity);
            }
            else
            {
                CreateFromDataTransferObject(DataTransferObject);
            }
        }

        /// <summary>
        /// Each item is passed to the single-object overload, so each needs its own Id property.
        /// </summary>
        public virtual void UpdateFromDataTransferObject<U>(List<U> DataTransferObjectList)
        {
            foreach (var DataTransferObject in DataTransferObjectList)
            {
                UpdateFromDataTransferObject(DataTransferObject);
            }
        }

        /// <summary>
        /// Returns the first match filled from the entity, or null when nothing matches; U must
        /// have a public parameterless constructor.
        /// </summary>
        public virtual U GetDataTransferObject<U>(Expression<Func<T, bool>> Predicate) where U : class
        {
            var Entity = SearchFor(Predicate).FirstOrDefault();
            var DataTransferObject = Activator.CreateInstance<U>();

            if (Entity != null)
            {
                Copy.CopyCommonProperties(Entity, ref DataTransferObject);
                return DataTransferObject;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps the input order and returns an empty list for an empty input.
        /// </summary>
        public List<U> GetDataTransferObjectList<U>(List<T> EntityList) where U : class
        {
            var DataTransferObjectList = new List<U>();

            foreach (var Entity in EntityList)
            {
                var DataTransferObject = Activator.CreateInstance<U>();
                Copy.CopyCommonProperties(Entity, ref DataTransferObject);
                DataTransferObjectList.Add(DataTransferObject);
            }

            return DataTransferObjectList;
        }

        /// <summary>
        /// The query is deferred and runs only when enumerated.
        /// </summary>
        public IQueryable<T> SearchFor(Expression<Func<T, bool>> Predicate)
        {
            return DatabaseSet.Where(Predicate);
        }

        public IQueryable<T> GetAll()
        {
            return DatabaseSet;
        }

        /// <summary>
        /// Builds a lambda such as x =&gt; x.Name.Contains("ann") for PropertyName "Name" and
        /// SearchValue "ann"; Expression.Property throws if T has no such property.
        /// </summary>
        public IQueryable<T> SearchByPartialString(string PropertyName, string SearchValue)
        {
            var Parameter = Expression.Parameter(typeof(T));
            var LambdaExpression = Expression.Lambda<Func<T, bool>>(
                Expression.Call(
                    Expression.Property(Parameter, PropertyName),
                    "Contains",
                    null,
                    Expression.Constant(SearchValue)
                ),
                Parameter
            );

            return SearchFor(LambdaExpression);
        }
    }
}
