/*
 * Repository contract for account books, adding a filtered list and a count whose filter
 * parameters are identical, so a caller can fetch one page and the total match count with the same
 * arguments. Every filter is optional and defaults to null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Accounts;

public interface IAccountBookRepository : IRepository<AccountBook, Guid>
{
    /// <summary>
    /// Range filters come as Min and Max pairs for start-using date, validity begin and end dates,
    /// and display order; maxResultCount defaults to int.MaxValue and skipCount to 0, so with no
    /// paging arguments the list covers every match.
    /// </summary>
    Task<List<AccountBook>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? serialNumber = null,
        DateTime? startUsingDateMin = null,
        DateTime? startUsingDateMax = null,
        DateTime? validityBeginDateMin = null,
        DateTime? validityBeginDateMax = null,
        DateTime? validityEndDateMin = null,
        DateTime? validityEndDateMax = null,
        Guid? ownerId = null,
        bool? isActive = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Takes no sorting or paging arguments, since a total count does not depend on order or page.
    /// </summary>
    Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? serialNumber = null,
        DateTime? startUsingDateMin = null,
        DateTime? startUsingDateMax = null,
        DateTime? validityBeginDateMin = null,
        DateTime? validityBeginDateMax = null,
        DateTime? validityEndDateMin = null,
        DateTime? validityEndDateMax = null,
        Guid? ownerId = null,
        bool? isActive = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null);
}
