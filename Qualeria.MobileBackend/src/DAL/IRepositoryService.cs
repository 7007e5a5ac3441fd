/*
 * Generic storage over mapped row classes: set up or reset tables, fetch one row or lists by
 * predicate, insert, insert-or-replace single or many objects, and delete by primary key.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Qualeria.MobileBackend.DAL
{
    public interface IRepositoryService
    {
        void Initialize();
        void Clean();
        T Get<T>(Expression<Func<T, bool>> predicate) where T : class, new();
        List<T> Load<T>() where T : class, new();
        List<T> Load<T>(Expression<Func<T, bool>> predicate) where T : class, new();
        void AddOrUpdate(object toSave);
        void AddOrUpdate(IEnumerable<object> toSaves);
        void AddNew(object toSave);
        void Delete<T>(object primaryKey);
    }
}
