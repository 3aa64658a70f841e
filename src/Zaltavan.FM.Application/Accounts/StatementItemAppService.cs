/*
 * Serves statement line items: a paged list with each row's operator user filled in, a summary
 * that totals and breaks down every matching row, single-item reads, a payment method lookup, and
 * create, update and delete. The list and the summary pass the same filter values from
 * GetStatementItemsInput to the custom repository, first for a count and then for the rows. The
 * summary runs the listing's query with paging turned off, then groups the mapped rows in memory
 * against payment methods and charge categories loaded by the two private helpers. Delete, create
 * and edit each carry their own permission on top of the class-level one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Charges;
using Zaltavan.FM.Payments;
using Zaltavan.FM.Shared;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;

namespace Zaltavan.FM.Accounts;

[RemoteService(IsEnabled = false)]
[Authorize("FM.StatementItems")]
public class StatementItemAppService : ApplicationService, IStatementItemAppService
{
    /// <summary>
    /// Custom repository whose count and list methods take the full filter set, so both calls must
    /// receive the filters in the same order.
    /// </summary>
    private readonly IStatementItemRepository _statementItemRepository;
    private readonly IRepository<Statement, Guid> _statementRepository;
    private readonly IRepository<PaymentMethod, Guid> _paymentMethodRepository;
    private readonly IRepository<ChargeCategory, Guid> _chargeCategoryRepository;
    /// <summary>
    /// Used only to load the operator user for each returned row.
    /// </summary>
    private readonly IRepository<IdentityUser, Guid> _appUserRepository;

    public StatementItemAppService(
        IStatementItemRepository statementItemRepository,
        IRepository<Statement, Guid> statementRepository,
        IRepository<PaymentMethod, Guid> paymentMethodRepository,
        IRepository<ChargeCategory, Guid> chargeCategoryRepository,
        IRepository<IdentityUser, Guid> appUserRepository)
    {
        _statementItemRepository = statementItemRepository;
        _statementRepository = statementRepository;
        _paymentMethodRepository = paymentMethodRepository;
        _chargeCategoryRepository = chargeCategoryRepository;
        _appUserRepository = appUserRepository;
    }

    public virtual async Task<PagedResultDto<StatementItemWithNavigationPropertiesDto>> GetListAsync(GetStatementItemsInput input)
    {
        // The count takes no sorting or paging arguments, so TotalCount is the number of all
        // matching rows while the list below holds one page.
        var totalCount = await _statementItemRepository.GetCountAsync(input.FilterText, input.AccountDateMin, input.AccountDateMax, input.TransactionDateMin, input.TransactionDateMax, input.TransactionMethodId, input.VoucherCategoryId, input.VoucherId, input.VoucherNumber, input.TransactionNumber, input.Summary, input.DebitAmountMin, input.DebitAmountMax, input.CreditAmountMin, input.CreditAmountMax, input.BalanceMin, input.BalanceMax, input.TransactionOperatorId, input.StatementId);
        var items = await _statementItemRepository.GetListWithNavigationPropertiesAsync(input.FilterText, input.AccountDateMin, input.AccountDateMax, input.TransactionDateMin, input.TransactionDateMax, input.TransactionMethodId, input.VoucherCategoryId, input.VoucherId, input.VoucherNumber, input.TransactionNumber, input.Summary, input.DebitAmountMin, input.DebitAmountMax, input.CreditAmountMin, input.CreditAmountMax, input.BalanceMin, input.BalanceMax, input.TransactionOperatorId, input.StatementId, input.Sorting, input.MaxResultCount, input.SkipCount);

        foreach (var item in items)
        {
            // One lookup per row, so a page of 20 items costs 20 extra queries; the operator stays
            // null when no user has the stored id.
            item.TransactionOperator = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.StatementItem.TransactionOperatorId);
        }
        return new PagedResultDto<StatementItemWithNavigationPropertiesDto>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<StatementItemWithNavigationProperties>, List<StatementItemWithNavigationPropertiesDto>>(items)
        };
    }

    public virtual async Task<StatementItemSummaryDto> GetSummaryAsync(GetStatementItemsInput input)
    {
        // Overwrites the caller's paging so every matching row is read; sorting from the input
        // still applies.
        input.MaxResultCount = int.MaxValue;
        input.SkipCount = 0;
        var totalCount = await _statementItemRepository.GetCountAsync(input.FilterText, input.AccountDateMin, input.AccountDateMax, input.TransactionDateMin, input.TransactionDateMax, input.TransactionMethodId, input.VoucherCategoryId, input.VoucherId, input.VoucherNumber, input.TransactionNumber, input.Summary, input.DebitAmountMin, input.DebitAmountMax, input.CreditAmountMin, input.CreditAmountMax, input.BalanceMin, input.BalanceMax, input.TransactionOperatorId, input.StatementId);
        var items = await _statementItemRepository.GetListWithNavigationPropertiesAsync(input.FilterText, input.AccountDateMin, input.AccountDateMax, input.TransactionDateMin, input.TransactionDateMax, input.TransactionMethodId, input.VoucherCategoryId, input.VoucherId, input.VoucherNumber, input.TransactionNumber, input.Summary, input.DebitAmountMin, input.DebitAmountMax, input.CreditAmountMin, input.CreditAmountMax, input.BalanceMin, input.BalanceMax, input.TransactionOperatorId, input.StatementId, input.Sorting, input.MaxResultCount, input.SkipCount);
        foreach (var item in items)
        {
            item.TransactionOperator = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.StatementItem.TransactionOperatorId);
        }
        var result = ObjectMapper.Map<List<StatementItemWithNavigationProperties>, List<StatementItemWithNavigationPropertiesDto>>(items);

        // Null amounts are counted as 0, so the totals start at 0 and never become null.
        decimal? debitAmount = 0;
        decimal? creditAmount = 0;
        decimal? balanceDue = 0;
        foreach (var item in result)
        {
            debitAmount += (item.StatementItem.DebitAmount ?? 0);
            creditAmount += (item.StatementItem.CreditAmount ?? 0);
        }
        // Example: debits of 100 and 50 with one credit of 30 give DebitAmount 150, CreditAmount
        // 30 and BalanceDue 120.
        balanceDue = debitAmount - creditAmount;


        // Sorted by DisplayOrder, so each payment method breakdown list follows that order.
        var paymentMethods = await GetAllPaymentMethodsAsync();


        var allPaymentMethodCounts = new List<PaymentMethodCountDto>();
        var incomePaymentMethodCounts = new List<PaymentMethodCountDto>();
        var expenditurePaymentMethodCounts = new List<PaymentMethodCountDto>();

        foreach (var item in paymentMethods)
        {
            // Rows whose TransactionMethodId matches no loaded payment method, including a null
            // id, appear in no payment method breakdown.
            var allCount = result.Count(x => x.StatementItem.TransactionMethodId == item.Id);
            if (allCount > 0)
            {
                // Amount adds debits and credits together regardless of direction: a method with a
                // 100 debit row and a 40 credit row gives Count 2 and Amount 140.
                allPaymentMethodCounts.Add(new PaymentMethodCountDto()
                {
                    PaymentMethod = item,
                    Count = allCount,
                    Amount = result.Where(x => x.StatementItem.TransactionMethodId == item.Id).Sum(x => x.StatementItem.DebitAmount ?? 0)
                         + result.Where(x => x.StatementItem.TransactionMethodId == item.Id).Sum(x => x.StatementItem.CreditAmount ?? 0)
                });
            }

            // Income rows are those with a positive debit; the Amount below, however, sums
            // DebitAmount over every row of the method, not only those counted here.
            var incomeCount = result.Count(x => x.StatementItem.TransactionMethodId == item.Id && x.StatementItem.DebitAmount != null && x.StatementItem.DebitAmount > 0);
            if (incomeCount > 0)
            {
                incomePaymentMethodCounts.Add(new PaymentMethodCountDto()
                {
                    PaymentMethod = item,
                    ChargeType = ChargeType.Income,
                    Count = incomeCount,
                    Amount = result.Where(x => x.StatementItem.TransactionMethodId == item.Id).Sum(x => x.StatementItem.DebitAmount ?? 0)
                });
            }

            // Expenditure rows are those with a positive credit; as with income, the Amount sums
            // CreditAmount over every row of the method.
            var expenditureCount = result.Count(x => x.StatementItem.TransactionMethodId == item.Id && x.StatementItem.CreditAmount != null && x.StatementItem.CreditAmount > 0);
            if (expenditureCount > 0)
            {
                expenditurePaymentMethodCounts.Add(new PaymentMethodCountDto()
                {
                    PaymentMethod = item,
                    ChargeType = ChargeType.Expenditure,
                    Count = expenditureCount,
                    Amount = result.Where(x => x.StatementItem.TransactionMethodId == item.Id).Sum(x => x.StatementItem.CreditAmount ?? 0)
                });
            }
        }



        // Categories are matched against each row's VoucherCategoryId, and each list is sorted by
        // DisplayOrder.
        var incomeChargeCategories = await GetChargeCategoriesAsync(ChargeType.Income);
        var expenditureChargeCategories = await GetChargeCategoriesAsync(ChargeType.Expenditure);

        var incomeChargeCategoryAmounts = new List<ChargeCategoryAmountDto>();
        var expenditureChargeCategoryAmounts = new List<ChargeCategoryAmountDto>();

        foreach (var item in incomeChargeCategories)
        {
            // Unlike the payment method totals, both the count and the Amount here use the same
            // positive-debit filter.
            var incomeChargeItemCount = result.Count(x => x.StatementItem.VoucherCategoryId == item.Id && x.StatementItem.DebitAmount != null && x.StatementItem.DebitAmount > 0);
            if (incomeChargeItemCount > 0)
            {
                incomeChargeCategoryAmounts.Add(new ChargeCategoryAmountDto()
                {
                    ChargeCategory = item,
                    ChargeType = ChargeType.Income,
                    Amount = result.Where(x => x.StatementItem.VoucherCategoryId == item.Id && x.StatementItem.DebitAmount != null && x.StatementItem.DebitAmount > 0).Sum(x => x.StatementItem.DebitAmount ?? 0),
                    ChargeItemCount = incomeChargeItemCount
                });
            }
        }

        foreach (var item in expenditureChargeCategories)
        {
            // Mirrors the income loop using positive credit amounts.
            var expenditureChargeItemCount = result.Count(x => x.StatementItem.VoucherCategoryId == item.Id && x.StatementItem.CreditAmount != null && x.StatementItem.CreditAmount > 0);
            if (expenditureChargeItemCount > 0)
            {
                expenditureChargeCategoryAmounts.Add(new ChargeCategoryAmountDto()
                {
                    ChargeCategory = item,
                    ChargeType = ChargeType.Expenditure,
                    Amount = result.Where(x => x.StatementItem.VoucherCategoryId == item.Id && x.StatementItem.CreditAmount != null && x.StatementItem.CreditAmount > 0).Sum(x => x.StatementItem.CreditAmount ?? 0),
                    ChargeItemCount = expenditureChargeItemCount
                });
            }
        }

        // Only methods and categories with at least one matching row appear in the breakdown
        // lists.
        return new StatementItemSummaryDto
        {
            DebitAmount = debitAmount,
            CreditAmount = creditAmount,
            BalanceDue = balanceDue,

            AllPaymentMethodCounts = allPaymentMethodCounts,
            IncomePaymentMethodCounts = incomePaymentMethodCounts,
            ExpenditurePaymentMethodCounts = expenditurePaymentMethodCounts,

            IncomeChargeCategoryAmounts = incomeChargeCategoryAmounts,
            ExpenditureChargeCategoryAmounts = expenditureChargeCategoryAmounts,
        };
    }

    public virtual async Task<StatementItemWithNavigationPropertiesDto> GetWithNavigationPropertiesAsync(Guid id)
    {
        // Unlike the list and summary, the operator user is not loaded here.
        return ObjectMapper.Map<StatementItemWithNavigationProperties, StatementItemWithNavigationPropertiesDto>
            (await _statementItemRepository.GetWithNavigationPropertiesAsync(id));
    }

    public virtual async Task<StatementItemDto> GetAsync(Guid id)
    {
        return ObjectMapper.Map<StatementItem, StatementItemDto>(await _statementItemRepository.GetAsync(id));
    }

    public virtual async Task<PagedResultDto<LookupDto<Guid?>>> GetPaymentMethodLookupAsync(LookupRequestDto input)
    {
        // The name filter applies only when the filter text is non-blank; it is a substring match,
        // and methods with a null Name are left out.
        var query = (await _paymentMethodRepository.GetQueryableAsync())
            .WhereIf(!string.IsNullOrWhiteSpace(input.Filter),
                x => x.Name != null && x.Name.Contains(input.Filter));

        // Only the requested page is fetched, while the count below runs on the filtered query
        // without paging, giving the total for the pager.
        var lookupData = await query.PageBy(input.SkipCount, input.MaxResultCount).ToDynamicListAsync<PaymentMethod>();
        // Runs synchronously, as a second database query separate from the page fetch.
        var totalCount = query.Count();
        return new PagedResultDto<LookupDto<Guid?>>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<PaymentMethod>, List<LookupDto<Guid?>>>(lookupData)
        };
    }

    [Authorize("FM.StatementItems.Delete")]
    public virtual async Task DeleteAsync(Guid id)
    {
        await _statementItemRepository.DeleteAsync(id);
    }

    [Authorize("FM.StatementItems.Create")]
    public virtual async Task<StatementItemDto> CreateAsync(StatementItemCreateDto input)
    {
        var statementItem = ObjectMapper.Map<StatementItemCreateDto, StatementItem>(input);
        // The tenant comes from the current context, not from the input, so callers cannot place
        // an item in another tenant; it is null for host users.
        statementItem.TenantId = CurrentTenant.Id;
        // autoSave saves the item right away, so database-generated values are present before the
        // item is mapped back.
        statementItem = await _statementItemRepository.InsertAsync(statementItem, autoSave: true);
        return ObjectMapper.Map<StatementItem, StatementItemDto>(statementItem);
    }

    [Authorize("FM.StatementItems.Edit")]
    public virtual async Task<StatementItemDto> UpdateAsync(Guid id, StatementItemUpdateDto input)
    {
        // Throws when no item has this id, so the update never creates an item.
        var statementItem = await _statementItemRepository.GetAsync(id);
        // Copies the input onto the loaded entity in place, keeping fields the update DTO does not
        // carry.
        ObjectMapper.Map(input, statementItem);
        statementItem = await _statementItemRepository.UpdateAsync(statementItem);
        return ObjectMapper.Map<StatementItem, StatementItemDto>(statementItem);
    }

    /// <summary>
    /// Loads every payment method with no filter, so the summary checks each one against the rows.
    /// </summary>
    private async Task<List<PaymentMethodDto>> GetAllPaymentMethodsAsync()
    {
        var queryable = (await _paymentMethodRepository.GetQueryableAsync())
            .OrderBy(pm => pm.DisplayOrder);

        var paymentMethods = await AsyncExecuter.ToListAsync(queryable);
        return ObjectMapper.Map<List<PaymentMethod>, List<PaymentMethodDto>>(paymentMethods);
    }

    private async Task<List<ChargeCategoryDto>> GetChargeCategoriesAsync(ChargeType chargeType)
    {
        // Only categories of the requested charge type, ordered by DisplayOrder, are returned.
        var queryable = (await _chargeCategoryRepository.GetQueryableAsync())
            .Where(x => x.ChargeType == chargeType).OrderBy(x => x.DisplayOrder);

        var chargeCategories = await AsyncExecuter.ToListAsync(queryable);
        return ObjectMapper.Map<List<ChargeCategory>, List<ChargeCategoryDto>>(chargeCategories);
    }
}
