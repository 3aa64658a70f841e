/*
 * Defines a paged, filtered charge-category list and a count over the same filters. chargeType and
 * isActive are nullable, so an omitted value stays distinct from a concrete one. displayOrder
 * comes as a Min/Max pair, and paging defaults to skip 0 and take int.MaxValue.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Charges;

public interface IChargeCategoryRepository : IRepository<ChargeCategory, Guid>
{
    Task<List<ChargeCategory>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? code = null,
        string? description = null,
        ChargeType? chargeType = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        bool? isActive = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? code = null,
        string? description = null,
        ChargeType? chargeType = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        bool? isActive = null);
}
