// Stand-in for ABP's entity bases in Volo.Abp.Domain.Entities.
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Data;

namespace Volo.Abp.Domain.Entities;

public interface IEntity<TKey>
{
    TKey Id { get; }
}

public interface IHasConcurrencyStamp
{
    string ConcurrencyStamp { get; set; }
}

public abstract class Entity<TKey> : IEntity<TKey>
{
    public virtual TKey Id { get; protected set; } = default!;

    protected Entity()
    {
    }

    protected Entity(TKey id)
    {
        Id = id;
    }
}

public abstract class AggregateRoot<TKey> : Entity<TKey>, IHasExtraProperties, IHasConcurrencyStamp
{
    /// <summary>
    /// NotMapped keeps ExtraProperties out of the database in this stub, so their values are lost
    /// on reload. ABP stores them in a JSON column of the entity's table.
    /// </summary>
    [NotMapped]
    public virtual ExtraPropertyDictionary ExtraProperties { get; protected set; } = new();

    public virtual string ConcurrencyStamp { get; set; } = Guid.NewGuid().ToString("N");

    protected AggregateRoot()
    {
    }

    protected AggregateRoot(TKey id)
        : base(id)
    {
    }
}

public class EntityNotFoundException : Exception
{
    public EntityNotFoundException(Type entityType, object? id)
        : base($"There is no such an entity. Entity type: {entityType.FullName}, id: {id}")
    {
    }
}
