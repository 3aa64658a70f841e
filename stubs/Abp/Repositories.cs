// Stand-in for ABP's Volo.Abp.Domain.Repositories.IRepository.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Domain.Repositories;

public interface IRepository<TEntity, TKey>
    where TEntity : class, IEntity<TKey>
{
    Task<IQueryable<TEntity>> GetQueryableAsync();

    Task<TEntity> GetAsync(TKey id);

    Task<TEntity?> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate);

    Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false);

    Task InsertManyAsync(IEnumerable<TEntity> entities, bool autoSave = false);

    Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false);

    Task DeleteAsync(TKey id, bool autoSave = false);

    Task DeleteAsync(TEntity entity, bool autoSave = false);

    Task DeleteManyAsync(IEnumerable<TEntity> entities, bool autoSave = false);
}
