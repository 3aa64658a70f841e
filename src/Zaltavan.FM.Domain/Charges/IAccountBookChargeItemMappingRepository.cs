/*
 * Repository contract for account book to charge item links: one link joined with its account book
 * and charge item, and a filtered, sorted, paged list plus a count over the same filters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Charges;

public interface IAccountBookChargeItemMappingRepository : IRepository<AccountBookChargeItemMapping, Guid>
{
    /// <summary>
    /// Fetches one link with its related records; the EF Core version throws
    /// EntityNotFoundException when nothing matches the id.
    /// </summary>
    Task<AccountBookChargeItemMappingWithNavigationProperties> GetWithNavigationPropertiesAsync(Guid id);

    /// <summary>
    /// isMain, the two display order bounds, accountBookId and chargeItemId test the link itself;
    /// filterText and every argument from name on test its charge item. In the EF Core version a
    /// null argument leaves that criterion out, displayOrderMin 2 with displayOrderMax 5 keeps
    /// orders 2 through 5, the defaults skipCount 0 and maxResultCount int.MaxValue return every
    /// match, and a null or blank sorting falls back to the link's DisplayOrder ascending.
    /// </summary>
    Task<List<AccountBookChargeItemMappingWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string? filterText = null,
        bool? isMain = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        Guid? accountBookId = null,
        Guid? chargeItemId = null,
        string? name = null,
        string? alias = null,
        string? serialNumber = null,
        ChargeType? chargeType = null,
        DateTime? chargeDateMin = null,
        DateTime? chargeDateMax = null,
        decimal? accruedMin = null,
        decimal? accruedMax = null,
        decimal? actualMin = null,
        decimal? actualMax = null,
        string? description = null,
        string? transactionNumber = null,
        DateTime? transactionTimeMin = null,
        DateTime? transactionTimeMax = null,
        bool? isAccountChecked = null,
        DateTime? accountCheckingTimeMin = null,
        DateTime? accountCheckingTimeMax = null,
        string? accountCheckingNotes = null,
        Guid? payerId = null,
        Guid? payeeId = null,
        Guid? operatorId = null,
        Guid? verifierId = null,
        Guid? cashierId = null,
        Guid? clerkId = null,
        Guid? accountingSupervisorId = null,
        Guid? negativeId = null,
        Guid? paymentMethodId = null,
        Guid? chargeCategoryId = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Takes the same filters as the list method but no sorting or paging, so it gives the total
    /// behind any page of that list.
    /// </summary>
    Task<long> GetCountAsync(
        string? filterText = null,
        bool? isMain = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        Guid? accountBookId = null,
        Guid? chargeItemId = null,
        string? name = null,
        string? alias = null,
        string? serialNumber = null,
        ChargeType? chargeType = null,
        DateTime? chargeDateMin = null,
        DateTime? chargeDateMax = null,
        decimal? accruedMin = null,
        decimal? accruedMax = null,
        decimal? actualMin = null,
        decimal? actualMax = null,
        string? description = null,
        string? transactionNumber = null,
        DateTime? transactionTimeMin = null,
        DateTime? transactionTimeMax = null,
        bool? isAccountChecked = null,
        DateTime? accountCheckingTimeMin = null,
        DateTime? accountCheckingTimeMax = null,
        string? accountCheckingNotes = null,
        Guid? payerId = null,
        Guid? payeeId = null,
        Guid? operatorId = null,
        Guid? verifierId = null,
        Guid? cashierId = null,
        Guid? clerkId = null,
        Guid? accountingSupervisorId = null,
        Guid? negativeId = null,
        Guid? paymentMethodId = null,
        Guid? chargeCategoryId = null);
}
