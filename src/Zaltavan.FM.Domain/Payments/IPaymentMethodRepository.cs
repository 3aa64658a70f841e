/*
 * Defines a paged, filtered payment-method list and a count over identical filters, so a page and
 * its total share one set of criteria.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Payments;

public interface IPaymentMethodRepository : IRepository<PaymentMethod, Guid>
{
    /// <summary>
    /// additionalFeeMin and additionalFeeMax form a pair. additionalFeeByPercentage is a separate
    /// nullable flag. Paging defaults to skip 0 and take int.MaxValue.
    /// </summary>
    Task<List<PaymentMethod>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? description = null,
        decimal? additionalFeeMin = null,
        decimal? additionalFeeMax = null,
        bool? additionalFeeByPercentage = null,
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
        string? description = null,
        decimal? additionalFeeMin = null,
        decimal? additionalFeeMax = null,
        bool? additionalFeeByPercentage = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        bool? isActive = null);
}
