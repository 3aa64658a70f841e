/*
 * Serves charge items (income and expenditure records) to the application layer. It offers a paged
 * list with related users and account books filled in, a totals summary, an Excel export, single
 * reads, lookups for pickers, and create, update and delete. Every listing method passes the same
 * long filter set from GetChargeItemsInput to the charge item repository, then fills user
 * navigations with one query per id. Create and update save the charge item first, then bring its
 * account-book mapping rows into line, publishing a distributed created or deleted event for each
 * batch, and finally attach files through CreateAttachmentsAsync. Serial numbers come from the
 * charge item manager and depend on the tenant and the charge category.
 */
using Microsoft.AspNetCore.Authorization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Zaltavan.FM;
using Zaltavan.FM.Permissions;
using Zaltavan.FM.Shared;
using Zaltavan.FM.Attachments;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Payments;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;
using EasyAbp.FileManagement.Files;
using EasyAbp.FileManagement.Files.Dtos;
using Volo.Abp.EventBus.Distributed;

namespace Zaltavan.FM.Charges;

/// <summary>
/// With RemoteService turned off, ABP does not expose this service as an automatic HTTP API. The
/// class-level permission is needed for every method, and delete, create and edit each add their
/// own permission on top of it.
/// </summary>
[RemoteService(IsEnabled = false)]
[Authorize(FMPermissions.ChargeItems.Default)]
public class ChargeItemAppService : ApplicationService, IChargeItemAppService
{
    /// <summary>
    /// The count and list methods take their filter arguments by position, so the argument order in
    /// the calls below has to match their signatures.
    /// </summary>
    private readonly IChargeItemRepository _chargeItemRepository;
    /// <summary>
    /// Payment methods are read both for the lookup and, in display order, for the summary
    /// breakdowns.
    /// </summary>
    private readonly IRepository<PaymentMethod, Guid> _paymentMethodRepository;
    /// <summary>
    /// Charge categories carry a ChargeType, and both the summary and the category lookup filter on
    /// it.
    /// </summary>
    private readonly IRepository<ChargeCategory, Guid> _chargeCategoryRepository;
    /// <summary>
    /// This IdentityUser repository fills the payer, payee and staff navigations and also backs the
    /// user lookup.
    /// </summary>
    private readonly IRepository<IdentityUser, Guid> _appUserRepository;
    private readonly IAccountBookRepository _accountBookRepository;
    /// <summary>
    /// Holds the join rows that link a charge item to account books, one row per pair; create,
    /// update and delete keep them in line with the item.
    /// </summary>
    private readonly IAccountBookChargeItemMappingRepository _accountBookChargeItemMappingRepository;
    private readonly IAttachmentRepository _attachmentRepository;
    /// <summary>
    /// Turns file ids into name, id and MIME type when attachments are created.
    /// </summary>
    private readonly IFileAppService _fileService;
    /// <summary>
    /// Supplies new serial numbers for a tenant and charge category.
    /// </summary>
    private readonly IChargeItemManager _chargeItemManager;
    /// <summary>
    /// Reports whether a mapping already exists for an account book, charge item and tenant, so
    /// that create and update can skip it.
    /// </summary>
    private readonly AccountBookChargeItemMappingManager _accountBookChargeItemMappingManager;
    /// <summary>
    /// Carries the created and deleted events for AccountBookChargeItemMapping rows.
    /// </summary>
    private readonly IDistributedEventBus _distributedEventBus;
    /// <summary>
    /// Turns mapped charge item DTOs into the exported file.
    /// </summary>
    private readonly Exporting.IChargeItemExcelExporter _chargeItemExcelExporter;

    /// <summary>
    /// Only stores the injected collaborators; no work happens here.
    /// </summary>
    public ChargeItemAppService(IChargeItemRepository chargeItemRepository
    , IRepository<PaymentMethod, Guid> paymentMethodRepository
    , IRepository<ChargeCategory, Guid> chargeCategoryRepository
    , IRepository<IdentityUser, Guid> appUserRepository
    , IAccountBookRepository accountBookRepository
    , IAccountBookChargeItemMappingRepository accountBookChargeItemMappingRepository
    , IAttachmentRepository attachmentRepository
        , IFileAppService fileService
        , IChargeItemManager chargeItemManager
        , AccountBookChargeItemMappingManager accountBookChargeItemMappingManager
        , IDistributedEventBus distributedEventBus
        , Exporting.IChargeItemExcelExporter chargeItemExcelExporter)
    {
        _chargeItemRepository = chargeItemRepository;
        _paymentMethodRepository = paymentMethodRepository;
        _chargeCategoryRepository = chargeCategoryRepository;
        _appUserRepository = appUserRepository;
        _accountBookRepository = accountBookRepository;
        _accountBookChargeItemMappingRepository = accountBookChargeItemMappingRepository;
        _attachmentRepository = attachmentRepository;
        _fileService = fileService;

        _chargeItemManager = chargeItemManager;
        _accountBookChargeItemMappingManager = accountBookChargeItemMappingManager;
        _distributedEventBus = distributedEventBus;
        _chargeItemExcelExporter = chargeItemExcelExporter;
    }

    /// <summary>
    /// Returns one page of charge items with every related user and account book filled in. The
    /// total comes from a separate count call with the same filters, so it counts all matches, not
    /// just this page. For example, 45 matches with MaxResultCount 20 and SkipCount 40 give
    /// TotalCount 45 and 5 items.
    /// </summary>
    public virtual async Task<PagedResultDto<ChargeItemWithNavigationPropertiesDto>> GetListAsync(GetChargeItemsInput input)
    {
        // Keep this argument order the same as in the list call below, less the sorting and paging
        // values at its end, so that the count and the page filter alike.
        var totalCount = await _chargeItemRepository.GetCountAsync(input.FilterText, input.Name, input.Alias, input.SerialNumber, input.ChargeType, input.ChargeDateMin, input.ChargeDateMax, input.AccruedMin, input.AccruedMax, input.ActualMin, input.ActualMax, input.Description, input.TransactionNumber, input.TransactionTimeMin, input.TransactionTimeMax, input.IsAccountChecked, input.AccountCheckingTimeMin, input.AccountCheckingTimeMax, input.AccountCheckingNotes, input.PayerId, input.PayeeId, input.OperatorId, input.VerifierId, input.CashierId, input.ClerkId, input.AccountingSupervisorId, input.NegativeId, input.PaymentMethodId, input.ChargeCategoryId);
        var items = await _chargeItemRepository.GetListWithNavigationPropertiesAsync(input.FilterText, input.Name, input.Alias, input.SerialNumber, input.ChargeType, input.ChargeDateMin, input.ChargeDateMax, input.AccruedMin, input.AccruedMax, input.ActualMin, input.ActualMax, input.Description, input.TransactionNumber, input.TransactionTimeMin, input.TransactionTimeMax, input.IsAccountChecked, input.AccountCheckingTimeMin, input.AccountCheckingTimeMax, input.AccountCheckingNotes, input.PayerId, input.PayeeId, input.OperatorId, input.VerifierId, input.CashierId, input.ClerkId, input.AccountingSupervisorId, input.NegativeId, input.PaymentMethodId, input.ChargeCategoryId, input.Sorting, input.MaxResultCount, input.SkipCount);

        foreach (var item in items)
        {
            // Each optional id is looked up only when it is set, and FirstOrDefaultAsync leaves
            // the navigation null when no such user exists. Users are fetched with one query per
            // id, up to nine per item: payer, payee, operator, verifier, cashier, clerk,
            // supervisor, creator and modifier.
            if (item.ChargeItem.PayerId.HasValue)
            {
                item.Payer = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.PayerId);


            }

            if (item.ChargeItem.PayeeId.HasValue)
            {
                item.Payee = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.PayeeId);


            }

            // OperatorId is read without a HasValue check, so the operator lookup runs for every
            // item.
            item.OperatorUser = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.OperatorId);


            if (item.ChargeItem.VerifierId.HasValue)
            {
                item.Verifier = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.VerifierId);


            }

            if (item.ChargeItem.CashierId.HasValue)
            {
                item.Cashier = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.CashierId);


            }

            if (item.ChargeItem.ClerkId.HasValue)
            {
                item.Clerk = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.ClerkId);


            }

            if (item.ChargeItem.AccountingSupervisorId.HasValue)
            {
                item.AccountingSupervisor = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.AccountingSupervisorId);


            }

            // Creator and modifier come from the audit fields; the Excel export does not fill
            // them.
            if (item.ChargeItem.CreatorId.HasValue)
            {
                item.Creator = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.CreatorId);


            }

            if (item.ChargeItem.LastModifierId.HasValue)
            {
                item.Modifier = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.LastModifierId);


            }

        }

        // The navigations were set on the entity-side objects, so this mapping carries them into
        // the DTOs. Account books are added afterwards because only the DTO holds them.
        var result = ObjectMapper.Map<List<ChargeItemWithNavigationProperties>, List<ChargeItemWithNavigationPropertiesDto>>(items);

        foreach (var item in result)
        {
            var accountBooks = new List<AccountBook>();
            // The mapping rows are read separately for each charge item. Each linked book is then
            // loaded with GetAsync, which in ABP throws when the book id has no row.
            var mapping = await (await _accountBookChargeItemMappingRepository.GetQueryableAsync()).Where(x => x.ChargeItemId == item.ChargeItem.Id).ToDynamicListAsync<AccountBookChargeItemMapping>();
            if (mapping.Count > 0)
            {
                foreach (var m in mapping)
                {
                    var accountBook = await _accountBookRepository.GetAsync(m.AccountBookId);
                    accountBooks.Add(accountBook);
                }

            }

            // An item with no mapping rows still gets an empty list, not null.
            item.AccountBooks = ObjectMapper.Map<List<AccountBook>, List<AccountBookDto>>(accountBooks);

        }



        return new PagedResultDto<ChargeItemWithNavigationPropertiesDto>
        {
            TotalCount = totalCount,
            Items = result
        };
    }


    /// <summary>
    /// Builds totals over every charge item that matches the filters, ignoring paging. For example,
    /// income items with Actual 100 and 50 and one expenditure with Actual 30 give Revenue 150,
    /// Expense 30 and BalanceDue 120.
    /// </summary>
    public virtual async Task<ChargeItemSummaryDto> GetSummaryAsync(GetChargeItemsInput input)
    {
        // This writes into the caller's input object, so its paging values stay changed after the
        // call. The repository then returns all matches from the start.
        input.MaxResultCount = int.MaxValue;
        input.SkipCount = 0;
        var items = await _chargeItemRepository.GetListWithNavigationPropertiesAsync(input.FilterText, input.Name, input.Alias, input.SerialNumber, input.ChargeType, input.ChargeDateMin, input.ChargeDateMax, input.AccruedMin, input.AccruedMax, input.ActualMin, input.ActualMax, input.Description, input.TransactionNumber, input.TransactionTimeMin, input.TransactionTimeMax, input.IsAccountChecked, input.AccountCheckingTimeMin, input.AccountCheckingTimeMax, input.AccountCheckingNotes, input.PayerId, input.PayeeId, input.OperatorId, input.VerifierId, input.CashierId, input.ClerkId, input.AccountingSupervisorId, input.NegativeId, input.PaymentMethodId, input.ChargeCategoryId, input.Sorting, input.MaxResultCount, input.SkipCount);
        var itemDtos = ObjectMapper.Map<List<ChargeItemWithNavigationProperties>, List<ChargeItemWithNavigationPropertiesDto>>(items);

        // 摘要统计
        decimal accruedSubTotal = 0;
        // The Accrued and Actual subtotals add up every item whatever its type. They are kept only
        // when a charge type filter is set; see the check below.
        decimal actualSubTotal = 0;

        decimal revenue = default;
        decimal expense = default;


        foreach (var item in itemDtos)
        {
            accruedSubTotal += item.ChargeItem.Accrued;
            actualSubTotal += item.ChargeItem.Actual;

            // Only Income and Expenditure feed revenue and expense. An item of any other charge
            // type would count toward the subtotals but toward neither of these.
            if (item.ChargeItem.ChargeType == ChargeType.Income)
            {
                revenue += item.ChargeItem.Actual;
            }

            if (item.ChargeItem.ChargeType == ChargeType.Expenditure)
            {
                expense += item.ChargeItem.Actual;
            }


        }

        // With revenue 150 and expense 30 this gives 120; with only expenditure items it turns
        // negative.
        var balanceDue = revenue - expense;
        //仅在筛选收入时，显示小计数量统计和小计金额统计（小计为收入实收总额）
        //仅在筛选支出时，显示小计数量统计和小计金额统计（小计为支出实际总额）
        if (input.ChargeType == null)
        {
            // With no charge type filter, both subtotals are reported as zero, while revenue,
            // expense and balance keep their values.
            accruedSubTotal = default;
            actualSubTotal = default;
        }



        // 按付款方式（已收款和已付款）
        var allPaymentMethods = await GetAllPaymentMethodsAsync();
        // There are three breakdowns by payment method: all items, income only and expenditure
        // only. A method is listed only when at least one item uses it, in the payment methods'
        // display order. Items with no payment method appear in none of the breakdowns.
        var allPaymentMethodCounts = new List<PaymentMethodCountDto>();
        var incomePaymentMethodCounts = new List<PaymentMethodCountDto>();
        var expenditurePaymentMethodCounts = new List<PaymentMethodCountDto>();

        foreach (var item in allPaymentMethods)
        {
            // Suppose three items use one method: two income items with Actual 40 and 60, and one
            // expenditure with Actual 25. The all entry gets count 3 and amount 125, the income
            // entry 2 and 100, and the expenditure entry 1 and 25.
            var allCount = itemDtos.Count(x => x.ChargeItem.PaymentMethodId == item.Id);
            if (allCount > 0)
            {
                allPaymentMethodCounts.Add(new PaymentMethodCountDto
                {
                    PaymentMethod = item,
                    Count = allCount,
                    Amount = itemDtos.Where(x => x.ChargeItem.PaymentMethodId == item.Id).Sum(x => x.ChargeItem.Actual)
                });

            }

            var incomeCount = itemDtos.Count(x => x.ChargeItem.PaymentMethodId == item.Id && x.ChargeItem.ChargeType == ChargeType.Income);
            if (incomeCount > 0)
            {
                incomePaymentMethodCounts.Add(new PaymentMethodCountDto
                {
                    PaymentMethod = item,
                    ChargeType = ChargeType.Income,
                    Count = incomeCount,
                    Amount = itemDtos.Where(x => x.ChargeItem.PaymentMethodId == item.Id && x.ChargeItem.ChargeType == ChargeType.Income).Sum(x => x.ChargeItem.Actual)
                });

            }

            var expenditureCount = itemDtos.Count(x => x.ChargeItem.PaymentMethodId == item.Id && x.ChargeItem.ChargeType == ChargeType.Expenditure);
            if (expenditureCount > 0)
            {
                expenditurePaymentMethodCounts.Add(new PaymentMethodCountDto
                {
                    PaymentMethod = item,
                    ChargeType = ChargeType.Expenditure,
                    Count = expenditureCount,
                    Amount = itemDtos.Where(x => x.ChargeItem.PaymentMethodId == item.Id && x.ChargeItem.ChargeType == ChargeType.Expenditure).Sum(x => x.ChargeItem.Actual)
                });

            }

        }

        // 按费用科目（收入和支出类型）
        var incomeChargeCategories = await GetChargeCategoriesAsync(ChargeType.Income);

        // Categories are read per charge type. An item counts under a category only when both its
        // category id and its own ChargeType match.
        var expenditureChargeCategories = await GetChargeCategoriesAsync(ChargeType.Expenditure);
        var incomeCategoryAmounts = new List<ChargeCategoryAmountDto>();
        var expenditureCategoryAmounts = new List<ChargeCategoryAmountDto>();
        foreach (var item in incomeChargeCategories)
        {
            // Count and amount use the same predicate, so ChargeItemCount is the number of items
            // summed into Amount. Categories with no matching item are left out.
            var categoryCount = itemDtos.Count(x => x.ChargeItem.ChargeCategoryId == item.Id && x.ChargeItem.ChargeType == ChargeType.Income);
            if (categoryCount > 0)
            {
                incomeCategoryAmounts.Add(new ChargeCategoryAmountDto
                {
                    ChargeCategory = item,
                    ChargeType = ChargeType.Income,
                    Amount = itemDtos.Where(x => x.ChargeItem.ChargeCategoryId == item.Id && x.ChargeItem.ChargeType == ChargeType.Income).Sum(x => x.ChargeItem.Actual),
                    ChargeItemCount = categoryCount
                });

            }
        }

        foreach (var item in expenditureChargeCategories)
        {
            var categoryCount = itemDtos.Count(x => x.ChargeItem.ChargeCategoryId == item.Id && x.ChargeItem.ChargeType == ChargeType.Expenditure);
            if (categoryCount > 0)
            {
                expenditureCategoryAmounts.Add(new ChargeCategoryAmountDto
                {
                    ChargeCategory = item,
                    ChargeType = ChargeType.Expenditure,
                    Amount = itemDtos.Where(x => x.ChargeItem.ChargeCategoryId == item.Id && x.ChargeItem.ChargeType == ChargeType.Expenditure).Sum(x => x.ChargeItem.Actual),
                    ChargeItemCount = categoryCount
                });

            }
        }


        return new ChargeItemSummaryDto
        {
            AccruedSubTotal = accruedSubTotal,
            ActualSubTotal = actualSubTotal,
            Revenue = revenue,
            Expense = expense,
            BalanceDue = balanceDue,

            AllPaymentMethodCounts = allPaymentMethodCounts,
            IncomePaymentMethodCounts = incomePaymentMethodCounts,
            ExpenditurePaymentMethodCounts = expenditurePaymentMethodCounts,
            IncomeChargeCategoryAmounts = incomeCategoryAmounts,
            ExpenditureChargeCategoryAmounts = expenditureCategoryAmounts

        };
    }


    /// <summary>
    /// Exports every matching charge item to an Excel file. Like the summary, it overrides paging
    /// on the input so nothing is cut off. It fills the same user navigations as the list except
    /// creator and modifier, and it loads no account books.
    /// </summary>
    public virtual async Task<FileDto> GetListToExcelAsync(GetChargeItemsInput input)
    {
        input.MaxResultCount = int.MaxValue;
        input.SkipCount = 0;
        var items = await _chargeItemRepository.GetListWithNavigationPropertiesAsync(input.FilterText, input.Name, input.Alias, input.SerialNumber, input.ChargeType, input.ChargeDateMin, input.ChargeDateMax, input.AccruedMin, input.AccruedMax, input.ActualMin, input.ActualMax, input.Description, input.TransactionNumber, input.TransactionTimeMin, input.TransactionTimeMax, input.IsAccountChecked, input.AccountCheckingTimeMin, input.AccountCheckingTimeMax, input.AccountCheckingNotes, input.PayerId, input.PayeeId, input.OperatorId, input.VerifierId, input.CashierId, input.ClerkId, input.AccountingSupervisorId, input.NegativeId, input.PaymentMethodId, input.ChargeCategoryId, input.Sorting, input.MaxResultCount, input.SkipCount);

        foreach (var item in items)
        {
            if (item.ChargeItem.PayerId.HasValue)
            {
                item.Payer = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.PayerId);


            }

            if (item.ChargeItem.PayeeId.HasValue)
            {
                item.Payee = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.PayeeId);


            }

            item.OperatorUser = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.OperatorId);


            if (item.ChargeItem.VerifierId.HasValue)
            {
                item.Verifier = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.VerifierId);


            }

            if (item.ChargeItem.CashierId.HasValue)
            {
                item.Cashier = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.CashierId);


            }

            if (item.ChargeItem.ClerkId.HasValue)
            {
                item.Clerk = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.ClerkId);


            }

            if (item.ChargeItem.AccountingSupervisorId.HasValue)
            {
                item.AccountingSupervisor = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.AccountingSupervisorId);


            }

        }

        // Mapping comes after the navigations are set, so the exporter gets them.
        var itemDtos = ObjectMapper.Map<List<ChargeItemWithNavigationProperties>, List<ChargeItemWithNavigationPropertiesDto>>(items);
        return await _chargeItemExcelExporter.ExportToFile(itemDtos);
    }

    /// <summary>
    /// Relies on the repository to load the navigations; the per-user lookups of the list are not
    /// made here.
    /// </summary>
    public virtual async Task<ChargeItemWithNavigationPropertiesDto> GetWithNavigationPropertiesAsync(Guid id)
    {
        return ObjectMapper.Map<ChargeItemWithNavigationProperties, ChargeItemWithNavigationPropertiesDto>
            (await _chargeItemRepository.GetWithNavigationPropertiesAsync(id));
    }

    /// <summary>
    /// A plain entity read; ABP's GetAsync throws EntityNotFoundException for an unknown id.
    /// </summary>
    public virtual async Task<ChargeItemDto> GetAsync(Guid id)
    {
        return ObjectMapper.Map<ChargeItem, ChargeItemDto>(await _chargeItemRepository.GetAsync(id));
    }

    public virtual async Task<ChargeItemDto> GetByTransactionNumberAsync(string transactionNumber)
    {
        // Transaction numbers are matched exactly. If several items share one, the first row the
        // database returns is used, and when none matches, the mapper gets null.
        var query = (await _chargeItemRepository.GetQueryableAsync()).Where(c => c.TransactionNumber == transactionNumber);

        var chargeItem = await AsyncExecuter.FirstOrDefaultAsync(query);

        return ObjectMapper.Map<ChargeItem, ChargeItemDto>(chargeItem);
    }

    /// <summary>
    /// A paged lookup of payment methods for pickers. A blank or whitespace filter lists them all;
    /// otherwise it lists names containing the filter text.
    /// </summary>
    public virtual async Task<PagedResultDto<LookupDto<Guid?>>> GetPaymentMethodLookupAsync(LookupRequestDto input)
    {
        var query = (await _paymentMethodRepository.GetQueryableAsync())
            .WhereIf(!string.IsNullOrWhiteSpace(input.Filter),
                x => x.Name != null && x.Name.Contains(input.Filter));

        var lookupData = await query.PageBy(input.SkipCount, input.MaxResultCount).ToDynamicListAsync<PaymentMethod>();
        // The total is counted on the filtered query before paging, so it reports all matches
        // while Items holds at most MaxResultCount.
        var totalCount = query.Count();
        return new PagedResultDto<LookupDto<Guid?>>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<PaymentMethod>, List<LookupDto<Guid?>>>(lookupData)
        };
    }


    /// <summary>
    /// ChargeTypeId is compared with the enum's integer value and applies only when it is greater
    /// than zero, so 0 means any charge type.
    /// </summary>
    public virtual async Task<PagedResultDto<LookupDto<Guid?>>> GetChargeCategoryLookupAsync(ChargeCategoryLookupRequestDto input)
    {
        var query = (await _chargeCategoryRepository.GetQueryableAsync())
            .WhereIf(!string.IsNullOrWhiteSpace(input.Filter),
                x => x.Name != null && x.Name.Contains(input.Filter))
                            .WhereIf(input.ChargeTypeId > 0, x => (int)x.ChargeType == input.ChargeTypeId);

        var lookupData = await query.PageBy(input.SkipCount, input.MaxResultCount).ToDynamicListAsync<ChargeCategory>();
        var totalCount = query.Count();
        return new PagedResultDto<LookupDto<Guid?>>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<ChargeCategory>, List<LookupDto<Guid?>>>(lookupData)
        };
    }


    public virtual async Task<PagedResultDto<LookupDto<Guid?>>> GetAccountBookLookupAsync(LookupRequestDto input)
    {
        var query = (await _accountBookRepository.GetQueryableAsync())
            .WhereIf(!string.IsNullOrWhiteSpace(input.Filter),
                x => x.Name != null && x.Name.Contains(input.Filter) || x.DisplayName != null && x.DisplayName.Contains(input.Filter))
            .Where(x => x.IsActive == true)
            .OrderBy(x => x.DisplayOrder);

        var lookupData = await query.PageBy(input.SkipCount, input.MaxResultCount).ToDynamicListAsync<AccountBook>();
        var totalCount = query.Count();
        return new PagedResultDto<LookupDto<Guid?>>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<AccountBook>, List<LookupDto<Guid?>>>(lookupData)
        };
    }

    /// <summary>
    /// Users match on user name, name or surname, or on surname and name joined without a space.
    /// For example, surname Ab and name Cd match the filter AbCd, which neither field contains
    /// alone.
    /// </summary>
    public virtual async Task<PagedResultDto<LookupDto<Guid?>>> GetUserLookupAsync(LookupRequestDto input)
    {
        var query = (await _appUserRepository.GetQueryableAsync())
            .WhereIf(!string.IsNullOrWhiteSpace(input.Filter),
                x => x.UserName != null && x.UserName.Contains(input.Filter)
                || x.Name != null && x.Name.Contains(input.Filter)
                || x.Surname != null && x.Surname.Contains(input.Filter)
                || x.Surname != null && x.Name != null && (x.Surname + x.Name).Contains(input.Filter)
                );

        var lookupData = await query.PageBy(input.SkipCount, input.MaxResultCount).ToDynamicListAsync<IdentityUser>();
        var totalCount = query.Count();
        return new PagedResultDto<LookupDto<Guid?>>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<IdentityUser>, List<LookupDto<Guid?>>>(lookupData)
        };
    }

    /// <summary>
    /// Deletes the charge item, then its account-book mapping rows. The deleted-mapping event goes
    /// out only when such rows existed.
    /// </summary>
    [Authorize(FMPermissions.ChargeItems.Delete)]
    public virtual async Task DeleteAsync(Guid id)
    {
        await _chargeItemRepository.DeleteAsync(id);

        //删除费用项组合
        var query = (await _accountBookChargeItemMappingRepository.GetQueryableAsync()).Where(a => a.ChargeItemId == id);
        var accountBookChargeItemMappings = await AsyncExecuter.ToListAsync(query);
        if (accountBookChargeItemMappings.Count > 0)
        {
            await _accountBookChargeItemMappingRepository.DeleteManyAsync(accountBookChargeItemMappings);
            // The event takes its tenant from the first deleted row, not from the current tenant.
            await _distributedEventBus.PublishAsync(new AccountBookChargeItemMappingDeletedEto
            {
                TenantId = accountBookChargeItemMappings[0].TenantId,
                AccountBookChargeItemMappings = accountBookChargeItemMappings
            });
        }

    }

    /// <summary>
    /// Creates a charge item and its links. The item is saved first so its id can be used by the
    /// mapping rows and attachments, and the unit of work is saved once more at the end.
    /// </summary>
    [Authorize(FMPermissions.ChargeItems.Create)]
    public virtual async Task<ChargeItemDto> CreateAsync(ChargeItemCreateDto input)
    {
        var chargeItem = ObjectMapper.Map<ChargeItemCreateDto, ChargeItem>(input);
        // The tenant comes from the current context and replaces whatever the mapper set. The
        // serial number below is computed from it.
        chargeItem.TenantId = CurrentTenant.Id;

        // A null or empty category id is rejected before any serial number is requested or
        // anything is written.
        if (chargeItem.ChargeCategoryId == null || chargeItem.ChargeCategoryId == Guid.Empty)
        {
            throw new UserFriendlyException("The charge category id is null");
        }

        // Any serial number sent by the client is replaced by a new one from the manager for this
        // tenant and category.
        chargeItem.SerialNumber = await _chargeItemManager.GetNewSerialNumber(chargeItem.TenantId, chargeItem.ChargeCategoryId);

        if (CurrentUser.Id != null)
        {
            // When there is no current user id, OperatorId keeps whatever the mapper set.
            chargeItem.OperatorId = (Guid)CurrentUser.Id; //指定费用项的操作人为当前登录用户
        }

        // autoSave writes the row at once, before the mapping rows that reference chargeItem.Id
        // are inserted.
        chargeItem = await _chargeItemRepository.InsertAsync(chargeItem, autoSave: true);

        //新增费用项组合
        if (input.AccountBookIds.Count > 0)
        {
            var accountBookChargeItemMappings = new List<AccountBookChargeItemMapping>();
            foreach (var item in input.AccountBookIds)
            {
                // Books already linked to this item in the current tenant are skipped.
                var exist = await _accountBookChargeItemMappingManager.IsExistingAsync(item, chargeItem.Id, CurrentTenant.Id);
                if (!exist)
                {
                    var accountBookChargeItemMapping = new AccountBookChargeItemMapping(GuidGenerator.Create(), item, chargeItem.Id, true, 0);
                    accountBookChargeItemMapping.TenantId = CurrentTenant.Id;
                    accountBookChargeItemMappings.Add(accountBookChargeItemMapping);
                }
            }

            await _accountBookChargeItemMappingRepository.InsertManyAsync(accountBookChargeItemMappings, autoSave: true);

            // With onUnitOfWorkComplete set to false, the event is published at once rather than
            // when the unit of work completes.
            await _distributedEventBus.PublishAsync(new AccountBookChargeItemMappingCreatedEto
            {
                TenantId = CurrentTenant.Id,
                AccountBookChargeItemMappings = accountBookChargeItemMappings
            }, onUnitOfWorkComplete: false);
        }

        //处理附件
        if (input.FileIds.Count > 0)
        {
            var attachmentCreateBulkDto = new AttachmentCreateBulkDto { EntityId = chargeItem.Id, EntityType = nameof(ChargeItem), FileIds = input.FileIds };
            // Reuses the attachment method, which numbers display order from 1 for this batch.
            await CreateAttachmentsAsync(attachmentCreateBulkDto);
        }

        // Flushes whatever the steps above left pending before the result is mapped.
        await CurrentUnitOfWork.SaveChangesAsync();


        //返回
        return ObjectMapper.Map<ChargeItem, ChargeItemDto>(chargeItem);
    }

    /// <summary>
    /// Updates an item and keeps its serial number unless the category changes. It then makes the
    /// mapping rows match AccountBookIds: new ids are linked, ids no longer listed are unlinked,
    /// and an empty list unlinks them all.
    /// </summary>
    [Authorize(FMPermissions.ChargeItems.Edit)]
    public virtual async Task<ChargeItemDto> UpdateAsync(Guid id, ChargeItemUpdateDto input)
    {

        // Empty GUIDs from the client become null. That way an empty category is rejected below,
        // and an empty payment method is stored as none.
        if (input.ChargeCategoryId == Guid.Empty)
        {
            input.ChargeCategoryId = null;
        }

        if (input.PaymentMethodId == Guid.Empty)
        {
            input.PaymentMethodId = null;
        }



        var chargeItem = await _chargeItemRepository.GetAsync(id);
        if (input.ChargeCategoryId == null)
        {
            throw new UserFriendlyException("The charge category id is null");
        }

        if (input.ChargeCategoryId == Guid.Empty)
        {
            throw new UserFriendlyException("The charge category id is null");
        }


        // Compared before mapping, while chargeItem still holds the stored category.
        var changedChargeCategory = input.ChargeCategoryId != chargeItem.ChargeCategoryId;

        // Kept because the map below may overwrite SerialNumber with the client's value.
        var oldSerialNumber = chargeItem.SerialNumber;

        ObjectMapper.Map(input, chargeItem);

        // Moving an item to another category draws a fresh number for the new category. Saving
        // with the same category restores oldSerialNumber.
        if (changedChargeCategory)
        {
            chargeItem.SerialNumber = await _chargeItemManager.GetNewSerialNumber(chargeItem.TenantId, chargeItem.ChargeCategoryId);
        }
        else
        {
            chargeItem.SerialNumber = oldSerialNumber;
        }

        chargeItem = await _chargeItemRepository.UpdateAsync(chargeItem);

        //编辑费用项组合
        var query = (await _accountBookChargeItemMappingRepository.GetQueryableAsync()).Where(a => a.ChargeItemId == chargeItem.Id);
        var mapping = await AsyncExecuter.ToListAsync(query);

        // Holds the account book ids linked before this update; they are used both to find new ids
        // and to find removed ones.
        var accountBookIdsInMapping = new List<Guid>();
        foreach (var item in mapping)
        {
            accountBookIdsInMapping.Add(item.AccountBookId);
        }

        // For a non-empty list, links are added for ids not yet mapped, then links whose book is
        // no longer listed are deleted. Each batch is saved and announced only when it is
        // non-empty.
        if (input.AccountBookIds.Count > 0)
        {
            var accountBookChargeItemMappings = new List<AccountBookChargeItemMapping>();

            var deleteAccountBookChargeItemMappings = new List<AccountBookChargeItemMapping>();

            foreach (var item in input.AccountBookIds)
            {
                // Ids that are already linked are left untouched, so their existing rows survive
                // the update.
                if (!accountBookIdsInMapping.Contains(item))
                {
                    var exist = await _accountBookChargeItemMappingManager.IsExistingAsync(item, chargeItem.Id, CurrentTenant.Id);
                    if (!exist)
                    {
                        var accountBookChargeItemMapping = new AccountBookChargeItemMapping(GuidGenerator.Create(), item, chargeItem.Id, true, 0);
                        accountBookChargeItemMapping.TenantId = CurrentTenant.Id;
                        accountBookChargeItemMappings.Add(accountBookChargeItemMapping);
                    }
                    continue;
                }
            }

            if (accountBookChargeItemMappings.Count > 0)
            {
                await _accountBookChargeItemMappingRepository.InsertManyAsync(accountBookChargeItemMappings, autoSave: true);

                await _distributedEventBus.PublishAsync(new AccountBookChargeItemMappingCreatedEto
                {
                    TenantId = CurrentTenant.Id,
                    AccountBookChargeItemMappings = accountBookChargeItemMappings
                }, onUnitOfWorkComplete: false);
            }

            //查询并删除账簿中已删除该费用项的组合映射
            foreach (var item in accountBookIdsInMapping)
            {

                // For example, stored books A and B with input B and C link C and unlink A,
                // leaving B as it was.
                if (!input.AccountBookIds.Contains(item))
                {

                    // The row for this item and book is fetched again to get the entity to delete.
                    var query2 = (await _accountBookChargeItemMappingRepository.GetQueryableAsync()).Where(x => x.ChargeItemId == chargeItem.Id && x.AccountBookId == item);

                    var accountBookChargeItemMapping = await AsyncExecuter.FirstOrDefaultAsync(query2);
                    if (accountBookChargeItemMapping != null)
                    {
                        deleteAccountBookChargeItemMappings.Add(accountBookChargeItemMapping);
                    }

                }
            }

            if (deleteAccountBookChargeItemMappings.Count > 0)
            {
                await _accountBookChargeItemMappingRepository.DeleteManyAsync(deleteAccountBookChargeItemMappings, autoSave: true);
                await _distributedEventBus.PublishAsync(new AccountBookChargeItemMappingDeletedEto
                {
                    TenantId = CurrentTenant.Id,
                    AccountBookChargeItemMappings = deleteAccountBookChargeItemMappings
                }, onUnitOfWorkComplete: false);
            }

        }
        else //外部发送的账簿映射为空
        {
            //删除所有的账簿映射
            await _accountBookChargeItemMappingRepository.DeleteManyAsync(mapping, autoSave: true);
            // Every row read at the start is deleted and reported in one event, even when that
            // list is empty.
            await _distributedEventBus.PublishAsync(new AccountBookChargeItemMappingDeletedEto
            {
                TenantId = CurrentTenant.Id,
                AccountBookChargeItemMappings = mapping
            }, onUnitOfWorkComplete: false);
        }


        //处理附件

        if (input.FileIds.Count > 0)
        {
            // Files are only added here; attachments the item already has are not removed.
            var attachmentCreateBulkDto = new AttachmentCreateBulkDto { EntityId = chargeItem.Id, EntityType = nameof(ChargeItem), FileIds = input.FileIds };
            await CreateAttachmentsAsync(attachmentCreateBulkDto);
        }

        return ObjectMapper.Map<ChargeItem, ChargeItemDto>(chargeItem);


    }

    /// <summary>
    /// Returns all payment methods in display order, as DTOs for the summary breakdowns.
    /// </summary>
    private async Task<List<PaymentMethodDto>> GetAllPaymentMethodsAsync()
    {
        var query = (await _paymentMethodRepository.GetQueryableAsync()).OrderBy(pm => pm.DisplayOrder);
        var paymentMethods = await AsyncExecuter.ToListAsync(query);
        return ObjectMapper.Map<List<PaymentMethod>, List<PaymentMethodDto>>(paymentMethods);
    }

    /// <summary>
    /// Returns the categories of one charge type in display order, for the summary's category
    /// breakdowns.
    /// </summary>
    private async Task<List<ChargeCategoryDto>> GetChargeCategoriesAsync(ChargeType chargeType)
    {
        var query = (await _chargeCategoryRepository.GetQueryableAsync())
            .Where(x => x.ChargeType == chargeType)
            .OrderBy(x => x.DisplayOrder);
        var chargeCategories = await AsyncExecuter.ToListAsync(query);
        return ObjectMapper.Map<List<ChargeCategory>, List<ChargeCategoryDto>>(chargeCategories);
    }


    /// <summary>
    /// Creates one attachment per file id, then returns every attachment of the entity, both
    /// earlier and new.
    /// </summary>
    [Authorize(FMPermissions.ChargeItems.Create)]
    public virtual async Task<List<AttachmentDto>> CreateAttachmentsAsync(AttachmentCreateBulkDto input)
    {

        var attachments = new List<Attachment>();
        // Display order counts from 1 within each call, so a second batch for the same item also
        // starts at 1.
        var displayOrder = 0;
        foreach (var item in input.FileIds)
        {

            // Each file's name, id and MIME type come from the file service. The entity type is
            // always ChargeItem, whatever EntityType the input carries.
            var file = await _fileService.GetAsync(item);


            displayOrder++;

            var attachment = new Attachment(GuidGenerator.Create(), displayOrder: displayOrder,
            name: file.FileName, description: null, entityType: nameof(ChargeItem),
                                entityId: input.EntityId,
                                group: input.Group,
                                fileId: file.Id,
                                mimeType: file.MimeType);


            attachments.Add(attachment);
        }

        await _attachmentRepository.InsertManyAsync(attachments, autoSave: true);

        // Only the entity id and type are set here; the other filters keep the values
        // GetAttachmentsInput starts with.
        var getAttachmentsInput = new GetAttachmentsInput
        { EntityId = input.EntityId, EntityType = nameof(ChargeItem) };
        var entityAttachments = await _attachmentRepository.GetListAsync(
            getAttachmentsInput.FilterText,
            getAttachmentsInput.Name,
            getAttachmentsInput.Description,
            getAttachmentsInput.EntityType,
            getAttachmentsInput.EntityId,
            getAttachmentsInput.Group,
            getAttachmentsInput.FileId,
            getAttachmentsInput.DisplayOrderMin,
            getAttachmentsInput.DisplayOrderMax,
            getAttachmentsInput.MimeType);

        return ObjectMapper.Map<List<Attachment>, List<AttachmentDto>>(entityAttachments);
    }





}
