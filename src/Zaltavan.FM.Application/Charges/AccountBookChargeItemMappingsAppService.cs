/*
 * Application service that lists, summarises, exports, looks up, creates, updates and deletes the
 * links between account books and charge items. Each read path first asks the mapping repository
 * for matching rows, using the same long list of filter values, and then fills in related payment
 * methods, charge categories and users with further repository lookups. GetSummaryAsync and
 * GetListToExcelAsync both reset the caller's paging to fetch every matching row; the summary then
 * totals amounts and groups them by payment method and charge category. Create, update and delete
 * each publish a distributed event carrying the affected mapping after the repository call.
 */
using Microsoft.AspNetCore.Authorization;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Charges.Exporting;
using Zaltavan.FM.Payments;
using Zaltavan.FM.Shared;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.Identity;
using Volo.Abp.Linq;

namespace Zaltavan.FM.Charges;

/// <summary>
/// Disabling RemoteService keeps ABP from exposing this service as an auto API controller. The
/// class-level policy applies to every method, and the write methods each add their own stricter
/// policy on top of it.
/// </summary>
[RemoteService(IsEnabled = false)]
[Authorize("FM.AccountBookChargeItemMappings")]
public class AccountBookChargeItemMappingsAppService : ApplicationService, IAccountBookChargeItemMappingsAppService
{
    /// <summary>
    /// Main store for mapping rows; it supplies both the filtered count and the filtered list with
    /// navigation properties.
    /// </summary>
    private readonly IAccountBookChargeItemMappingRepository _accountBookChargeItemMappingRepository;
    private readonly IRepository<Accounts.AccountBook, Guid> _accountBookRepository;
    private readonly IRepository<ChargeItem, Guid> _chargeItemRepository;
    private readonly IChargeCategoryRepository _chargeCategoryRepository;
    private readonly IPaymentMethodRepository _paymentMethodRepository;
    /// <summary>
    /// Identity users are resolved through this repository for each role id on a charge item:
    /// payer, payee, operator, verifier, cashier, clerk and accounting supervisor.
    /// </summary>
    private readonly IRepository<Volo.Abp.Identity.IdentityUser, Guid> _appUserRepository;
    /// <summary>
    /// Domain manager used only for the duplicate-pair check in CreateAsync and UpdateAsync.
    /// </summary>
    private readonly AccountBookChargeItemMappingManager _accountBookChargeItemMappingManager;
    /// <summary>
    /// Carries the created, updated and deleted events that the write methods publish.
    /// </summary>
    private readonly IDistributedEventBus _distributedEventBus;
    /// <summary>
    /// Builds the file returned by GetListToExcelAsync from charge item DTOs.
    /// </summary>
    private readonly IChargeItemExcelExporter _chargeItemExcelExporter;
    /// <summary>
    /// All dependencies come from dependency injection and are kept in read-only fields with no
    /// further setup.
    /// </summary>
    public AccountBookChargeItemMappingsAppService(IAccountBookChargeItemMappingRepository accountBookChargeItemMappingRepository
            , IRepository<Accounts.AccountBook, Guid> accountBookRepository, IRepository<ChargeItem, Guid> chargeItemRepository
            ,IChargeCategoryRepository chargeCategoryRepository, IPaymentMethodRepository paymentMethodRepository
            , IRepository<Volo.Abp.Identity.IdentityUser, Guid> appUserRepository
            , AccountBookChargeItemMappingManager accountBookChargeItemMappingManager, IDistributedEventBus distributedEventBus, IChargeItemExcelExporter chargeItemExcelExporter) 
    {
        _accountBookChargeItemMappingRepository = accountBookChargeItemMappingRepository;
        _accountBookRepository = accountBookRepository;
        _chargeItemRepository = chargeItemRepository;
        _chargeCategoryRepository = chargeCategoryRepository;
        _paymentMethodRepository = paymentMethodRepository;
        _appUserRepository= appUserRepository;
        _accountBookChargeItemMappingManager = accountBookChargeItemMappingManager;
        _distributedEventBus = distributedEventBus;
        _chargeItemExcelExporter = chargeItemExcelExporter;
    }

    /// <summary>
    /// Returns one page of mappings. The total count is taken before paging so it covers every
    /// matching row, not just this page.
    /// </summary>
    public virtual async Task<PagedResultDto<AccountBookChargeItemMappingWithNavigationPropertiesDto>> GetListAsync(GetAccountBookChargeItemMappingsInput input)
    {
        // The count call receives the same filters as the list call but no sorting, skip or take,
        // so TotalCount and Items describe the same filtered set.
        var totalCount = await _accountBookChargeItemMappingRepository.GetCountAsync(input.FilterText, input.IsMain, input.DisplayOrderMin, input.DisplayOrderMax, input.AccountBookId, input.ChargeItemId, input.Name, input.Alias, input.SerialNumber, input.ChargeType, input.ChargeDateMin, input.ChargeDateMax, input.AccruedMin, input.AccruedMax, input.ActualMin, input.ActualMax, input.Description, input.TransactionNumber, input.TransactionTimeMin, input.TransactionTimeMax, input.IsAccountChecked, input.AccountCheckingTimeMin, input.AccountCheckingTimeMax, input.AccountCheckingNotes, input.PayerId, input.PayeeId, input.OperatorId, input.VerifierId, input.CashierId, input.ClerkId, input.AccountingSupervisorId, input.NegativeId, input.PaymentMethodId, input.ChargeCategoryId);
        // Sorting, MaxResultCount and SkipCount are applied only here; for example SkipCount 20
        // and MaxResultCount 10 return rows 21 to 30 of the filtered set.
        var items = await _accountBookChargeItemMappingRepository.GetListWithNavigationPropertiesAsync(input.FilterText, input.IsMain, input.DisplayOrderMin, input.DisplayOrderMax, input.AccountBookId, input.ChargeItemId, input.Name, input.Alias, input.SerialNumber, input.ChargeType, input.ChargeDateMin, input.ChargeDateMax, input.AccruedMin, input.AccruedMax, input.ActualMin, input.ActualMax, input.Description, input.TransactionNumber, input.TransactionTimeMin, input.TransactionTimeMax, input.IsAccountChecked, input.AccountCheckingTimeMin, input.AccountCheckingTimeMax, input.AccountCheckingNotes, input.PayerId, input.PayeeId, input.OperatorId, input.VerifierId, input.CashierId, input.ClerkId, input.AccountingSupervisorId, input.NegativeId, input.PaymentMethodId, input.ChargeCategoryId, input.Sorting, input.MaxResultCount, input.SkipCount);
        // Related objects are attached to the mapped DTOs in the loop below rather than to the
        // entities, so each lookup result is mapped to its DTO type on its own.
        var result = ObjectMapper.Map<List<AccountBookChargeItemMappingWithNavigationProperties>, List<AccountBookChargeItemMappingWithNavigationPropertiesDto>>(items);

        // Every optional reference is looked up only when its id is set. Each row can therefore
        // cost up to eight extra queries, and a page of 10 rows can cost up to 80.
        foreach (var item in result)
        {
            if (item.ChargeItem.ChargeCategoryId != null)
            {
                var chargeCategory = await _chargeCategoryRepository.FirstOrDefaultAsync(x => x.Id == item.ChargeItem.ChargeCategoryId);
                item.ChargeCategory = ObjectMapper.Map<ChargeCategory, ChargeCategoryDto>(chargeCategory);
            }
            if (item.ChargeItem.PaymentMethodId != null)
            {
                var paymentMethod = await _paymentMethodRepository.FirstOrDefaultAsync(x => x.Id == item.ChargeItem.PaymentMethodId);
                item.PaymentMethod = ObjectMapper.Map<Payments.PaymentMethod, Payments.PaymentMethodDto>(paymentMethod);
            }

            if (item.ChargeItem.PayerId != null)
            {
                var payer = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.PayerId);
                item.Payer =ObjectMapper.Map<IdentityUser, IdentityUserDto>(payer);
            }
            if (item.ChargeItem.PayeeId != null)
            {
                var payee = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.PayeeId);
                item.Payee =ObjectMapper.Map<IdentityUser, IdentityUserDto>(payee);
            }
            // The operator is looked up on every row with no null check, unlike the other six role
            // ids.
            var operatorUser = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.OperatorId);
            item.OperatorUser = ObjectMapper.Map<IdentityUser, IdentityUserDto>(operatorUser);
            if (item.ChargeItem.VerifierId != null)
            {                
                var verifier = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.VerifierId);
                item.Verifier =ObjectMapper.Map<IdentityUser, IdentityUserDto>(verifier);
            }
            if (item.ChargeItem.CashierId != null)
            {
                var cashier = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.CashierId);
                item.Cashier = ObjectMapper.Map<IdentityUser, IdentityUserDto>(cashier);
            }
            if (item.ChargeItem.ClerkId != null)
            {
                var clerk = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.ClerkId);
                item.Clerk = ObjectMapper.Map<IdentityUser, IdentityUserDto>(clerk);
            }
            if (item.ChargeItem.AccountingSupervisorId != null)
            {
                var supervisor = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.AccountingSupervisorId);
                item.AccountingSupervisor = ObjectMapper.Map<IdentityUser, IdentityUserDto>(supervisor);
            }
        }

        return new PagedResultDto<AccountBookChargeItemMappingWithNavigationPropertiesDto>
        {
            TotalCount = totalCount,
            Items = result
        };
    }

    /// <summary>
    /// Totals every row that matches the filters, ignoring the caller's paging, and breaks the
    /// actual amounts down by payment method and by charge category.
    /// </summary>
    public virtual async Task<ChargeItemSummaryDto> GetSummaryAsync(GetAccountBookChargeItemMappingsInput input)
    {
        // This overwrites paging on the caller's input object so that all matching rows are read;
        // the caller sees the changed values afterwards.
        input.MaxResultCount = int.MaxValue;
        input.SkipCount = 0;
        
        var items = await _accountBookChargeItemMappingRepository.GetListWithNavigationPropertiesAsync(input.FilterText, input.IsMain, input.DisplayOrderMin, input.DisplayOrderMax, input.AccountBookId, input.ChargeItemId, input.Name, input.Alias, input.SerialNumber, input.ChargeType, input.ChargeDateMin, input.ChargeDateMax, input.AccruedMin, input.AccruedMax, input.ActualMin, input.ActualMax, input.Description, input.TransactionNumber, input.TransactionTimeMin, input.TransactionTimeMax, input.IsAccountChecked, input.AccountCheckingTimeMin, input.AccountCheckingTimeMax, input.AccountCheckingNotes, input.PayerId, input.PayeeId, input.OperatorId, input.VerifierId, input.CashierId, input.ClerkId, input.AccountingSupervisorId, input.NegativeId, input.PaymentMethodId, input.ChargeCategoryId, input.Sorting, input.MaxResultCount, input.SkipCount);
        var result = ObjectMapper.Map<List<AccountBookChargeItemMappingWithNavigationProperties>, List<AccountBookChargeItemMappingWithNavigationPropertiesDto>>(items);

        // The four running totals start at zero, so an empty result gives zero for every total and
        // an empty list for every breakdown.
        decimal accruedSubTotal = 0;
        decimal actualSubTotal = 0;
        decimal revenue = 0;
        decimal expense = 0;

        foreach (var item in result)
        {
            // Subtotals add every row whatever its charge type, while revenue and expense add only
            // the Actual amount of Income and Expenditure rows. A row of any other type counts
            // toward the subtotals only.
            accruedSubTotal += item.ChargeItem.Accrued;

            actualSubTotal += item.ChargeItem.Actual;

            if (item.ChargeItem.ChargeType == ChargeType.Income)
            {
                revenue += item.ChargeItem.Actual;
            }

            if (item.ChargeItem.ChargeType == ChargeType.Expenditure)
            {
                expense += item.ChargeItem.Actual;
            }
        }

        // Example: Income rows with Actual 300 and 200 and one Expenditure row with Actual 150
        // give revenue 500, expense 150 and balanceDue 350.
        var balanceDue = revenue - expense;
        // When no charge type filter is given, the result mixes income and expenditure, so both
        // subtotals are reported as zero; revenue, expense and balanceDue are kept.
        if (input.ChargeType == null)
        {
            accruedSubTotal = 0;
            actualSubTotal =0;
        }

        //paymentMethods
        var paymentMethods = await GetAllPaymentMethodsAsync();
        // Three breakdowns are built: all rows, Income rows only, and Expenditure rows only. Each
        // is keyed by payment method and follows the DisplayOrder sort used by
        // GetAllPaymentMethodsAsync.
        var allPaymentMethodCounts = new List<PaymentMethodCountDto>();
        var incomePaymentMethodCounts = new List<PaymentMethodCountDto>();
        var expenditurePaymentMethodCounts = new List<PaymentMethodCountDto>();
      
        foreach (var item in paymentMethods)
        {
            // Rows with no payment method id match no method, so they are left out of every
            // payment method breakdown even though they count in the totals above.
            var allPaymentMethodCount= result.Count(x => x.ChargeItem.PaymentMethodId == item.Id );
            // A method with no matching rows gets no entry, so these lists contain only methods
            // that were actually used.
            if (allPaymentMethodCount > 0)
            {
                // Example: method A with Income rows of 100 and 50 and an Expenditure row of 30
                // gives an all entry of count 3 and amount 180, an income entry of count 2 and
                // amount 150, and an expenditure entry of count 1 and amount 30.
                allPaymentMethodCounts.Add(new PaymentMethodCountDto()
                {
                    PaymentMethod = item,
                    Count = allPaymentMethodCount,
                    Amount = result.Where(x => x.ChargeItem.PaymentMethodId == item.Id).Sum(x => x.ChargeItem.Actual),
                });
            }

            var incomePaymentMethodCount = result.Count(x => x.ChargeItem.PaymentMethodId == item.Id && x.ChargeItem.ChargeType == ChargeType.Income);
            if (incomePaymentMethodCount > 0)
            {
                incomePaymentMethodCounts.Add(new PaymentMethodCountDto()
                {
                    PaymentMethod = item,
                    ChargeType = ChargeType.Income,
                    Count = incomePaymentMethodCount,
                    Amount = result.Where(x => x.ChargeItem.PaymentMethodId == item.Id && x.ChargeItem.ChargeType == ChargeType.Income).Sum(x => x.ChargeItem.Actual),
                });
            }

            var expenditurePaymentMethodCount = result.Count(x => x.ChargeItem.PaymentMethodId == item.Id && x.ChargeItem.ChargeType == ChargeType.Expenditure);
            if (expenditurePaymentMethodCount > 0)
            {
                expenditurePaymentMethodCounts.Add(new PaymentMethodCountDto()
                {
                    PaymentMethod = item,
                    ChargeType = ChargeType.Expenditure,
                    Count = expenditurePaymentMethodCount,
                    Amount = result.Where(x => x.ChargeItem.PaymentMethodId == item.Id && x.ChargeItem.ChargeType == ChargeType.Expenditure).Sum(x => x.ChargeItem.Actual),
                });
            }
        }

        //chargeCategory
        var incomeChargeCategories = await GetChargeCategoriesAsync(ChargeType.Income);
        // Categories are fetched separately for each charge type, so a row is counted under its
        // category only when the row's own type matches that list's type.
        var expenditureChargeCategories = await GetChargeCategoriesAsync(ChargeType.Expenditure);

        var incomeChargeCategoryAmounts =new List<ChargeCategoryAmountDto>();
        var expenditureChargeCategoryAmounts = new List<ChargeCategoryAmountDto>();
        foreach (var item in incomeChargeCategories)
        {
            // A row with no category id, or whose category belongs to the other type's list, does
            // not appear in either category breakdown.
            var incomeChargeCategoriesCount=result.Count(x => x.ChargeItem.ChargeCategoryId == item.Id && x.ChargeItem.ChargeType == ChargeType.Income);
            if (incomeChargeCategoriesCount > 0)
            {
                // ChargeItemCount holds the matching row count, and Amount holds the sum of Actual
                // over those same rows.
                incomeChargeCategoryAmounts.Add(new ChargeCategoryAmountDto()
                {
                    ChargeCategory = item,
                    ChargeType = ChargeType.Income,
                    Amount = result.Where(x => x.ChargeItem.ChargeCategoryId == item.Id && x.ChargeItem.ChargeType == ChargeType.Income).Sum(x => x.ChargeItem.Actual),
                    ChargeItemCount = incomeChargeCategoriesCount
                });
            }
        }

        foreach (var item in expenditureChargeCategories)
        {
            var expenditureChargeCategoriesCount=result.Count(x => x.ChargeItem.ChargeCategoryId == item.Id && x.ChargeItem.ChargeType == ChargeType.Expenditure);
            if (expenditureChargeCategoriesCount > 0)
            {
                expenditureChargeCategoryAmounts.Add(new ChargeCategoryAmountDto()
                {
                    ChargeCategory = item,
                    ChargeType = ChargeType.Expenditure,
                    Amount = result.Where(x => x.ChargeItem.ChargeCategoryId == item.Id && x.ChargeItem.ChargeType == ChargeType.Expenditure).Sum(x => x.ChargeItem.Actual),
                    ChargeItemCount = expenditureChargeCategoriesCount
                });
            }
        }

        // The payment method and category breakdowns are not affected by the subtotal zeroing
        // above; they always reflect every row that was read.
        return new ChargeItemSummaryDto()
        {
            AccruedSubTotal = accruedSubTotal,
            ActualSubTotal = actualSubTotal,
            Revenue = revenue,
            Expense = expense,
            BalanceDue = balanceDue,
            AllPaymentMethodCounts = allPaymentMethodCounts,
            IncomePaymentMethodCounts = incomePaymentMethodCounts,
            ExpenditurePaymentMethodCounts = expenditurePaymentMethodCounts,
            IncomeChargeCategoryAmounts = incomeChargeCategoryAmounts,
            ExpenditureChargeCategoryAmounts = expenditureChargeCategoryAmounts
        };
    }

    /// <summary>
    /// Exports every matching row to a file. Like GetSummaryAsync, it mutates the caller's paging
    /// so the whole filtered set is read.
    /// </summary>
    public virtual async Task<FileDto> GetListToExcelAsync(GetAccountBookChargeItemMappingsInput input)
    {
        input.MaxResultCount = int.MaxValue;
        input.SkipCount = 0;

        var items = await _accountBookChargeItemMappingRepository.GetListWithNavigationPropertiesAsync(input.FilterText, input.IsMain, input.DisplayOrderMin, input.DisplayOrderMax, input.AccountBookId, input.ChargeItemId, input.Name, input.Alias, input.SerialNumber, input.ChargeType, input.ChargeDateMin, input.ChargeDateMax, input.AccruedMin, input.AccruedMax, input.ActualMin, input.ActualMax, input.Description, input.TransactionNumber, input.TransactionTimeMin, input.TransactionTimeMax, input.IsAccountChecked, input.AccountCheckingTimeMin, input.AccountCheckingTimeMax, input.AccountCheckingNotes, input.PayerId, input.PayeeId, input.OperatorId, input.VerifierId, input.CashierId, input.ClerkId, input.AccountingSupervisorId, input.NegativeId, input.PaymentMethodId, input.ChargeCategoryId, input.Sorting, input.MaxResultCount, input.SkipCount);

        // Each mapping's charge item is rewrapped as a ChargeItemWithNavigationProperties because
        // the exporter works with charge item DTOs, not mapping DTOs.
        var chargeItems = new List<ChargeItemWithNavigationProperties>();
        foreach (var item in items)
        {
            var chargeItem = new ChargeItemWithNavigationProperties();
            chargeItem.ChargeItem = item.ChargeItem;

           
            if (item.ChargeItem.PaymentMethodId != null)
            {
                // Unlike the FirstOrDefaultAsync calls used for users, ABP's GetAsync throws when
                // the id has no row, so a dangling payment method or category id stops the export.
                chargeItem.PaymentMethod = await _paymentMethodRepository.GetAsync(item.ChargeItem.PaymentMethodId.Value);
            }
            if (item.ChargeItem.ChargeCategoryId != null)
            {
                chargeItem.ChargeCategory = await _chargeCategoryRepository.GetAsync(item.ChargeItem.ChargeCategoryId.Value);
            }

            chargeItems.Add(chargeItem);   

        }

        // A second pass fills in the seven user roles; users not found stay null because
        // FirstOrDefaultAsync is used here.
        foreach (var item in chargeItems)
        {            
            if (item.ChargeItem.PayerId != null)
            {
                item.Payer = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.PayerId);
            }

            if (item.ChargeItem.PayeeId != null)
            {
                item.Payee = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.PayeeId);
            }

            // As in GetListAsync, the operator is looked up with no null check on its id.
            item.OperatorUser = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.OperatorId);

            if (item.ChargeItem.VerifierId != null)
            {
                item.Verifier = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.VerifierId);
            }
            if (item.ChargeItem.CashierId != null)
            {
                item.Cashier = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.CashierId);
            }
            if (item.ChargeItem.ClerkId != null)
            {
                item.Clerk = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.ClerkId);
            }
            if (item.ChargeItem.AccountingSupervisorId != null)
            {
                item.AccountingSupervisor = await _appUserRepository.FirstOrDefaultAsync(e => e.Id == item.ChargeItem.AccountingSupervisorId);
            }
        }

        // Mapping to DTOs happens only after both passes, so the exporter receives the fully
        // populated objects.
        var result = ObjectMapper.Map<List<ChargeItemWithNavigationProperties>, List<ChargeItemWithNavigationPropertiesDto>>(chargeItems);

        return await _chargeItemExcelExporter.ExportToFile(result);
    }

    /// <summary>
    /// Returns one mapping together with the navigation data the repository loads; no extra payment
    /// method, category or user lookups are made here.
    /// </summary>
    public virtual async Task<AccountBookChargeItemMappingWithNavigationPropertiesDto> GetWithNavigationPropertiesAsync(Guid id)
    {
        return ObjectMapper.Map<AccountBookChargeItemMappingWithNavigationProperties, AccountBookChargeItemMappingWithNavigationPropertiesDto>
            (await _accountBookChargeItemMappingRepository.GetWithNavigationPropertiesAsync(id));
    }

    /// <summary>
    /// ABP's GetAsync throws when no mapping has this id, so callers get an error rather than null.
    /// </summary>
    public virtual async Task<AccountBookChargeItemMappingDto> GetAsync(Guid id)
    {
        return ObjectMapper.Map<AccountBookChargeItemMapping, AccountBookChargeItemMappingDto>(await _accountBookChargeItemMappingRepository.GetAsync(id));
    }

    /// <summary>
    /// Paged account book lookup for pickers. The name filter applies only when Filter has
    /// non-whitespace text, and books with a null name are excluded only in that case.
    /// </summary>
    public virtual async Task<PagedResultDto<LookupDto<Guid>>> GetAccountBookLookupAsync(LookupRequestDto input)
    {
        var query = (await _accountBookRepository.GetQueryableAsync())
            .WhereIf(!string.IsNullOrWhiteSpace(input.Filter), x => x.Name != null && x.Name.Contains(input.Filter));

        // PageBy skips SkipCount rows and takes MaxResultCount. The page is read first and the
        // count is then run on the same filtered query without paging.
        var lookupData = await query.PageBy(input.SkipCount, input.MaxResultCount).ToDynamicListAsync<Accounts.AccountBook>();
        var totalCount = query.Count();
        return new PagedResultDto<LookupDto<Guid>>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<Accounts.AccountBook>, List<LookupDto<Guid>>>(lookupData)
        };
    }

    /// <summary>
    /// Same pattern as the account book lookup, applied to charge items by name.
    /// </summary>
    public virtual async Task<PagedResultDto<LookupDto<Guid>>> GetChargeItemLookupAsync(LookupRequestDto input)
    {
        var query = (await _chargeItemRepository.GetQueryableAsync())
            .WhereIf(!string.IsNullOrWhiteSpace(input.Filter), x => x.Name != null && x.Name.Contains(input.Filter));

        var lookupData = await query.PageBy(input.SkipCount, input.MaxResultCount).ToDynamicListAsync<ChargeItem>();
        var totalCount = query.Count();
        return new PagedResultDto<LookupDto<Guid>>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<ChargeItem>, List<LookupDto<Guid>>>(lookupData)
        };
    }

    /// <summary>
    /// Loads the mapping before deleting it so that the published event can still carry its tenant
    /// and data after the row is gone. A missing id throws at the load, so nothing is deleted and
    /// no event is sent.
    /// </summary>
    [Authorize("FM.AccountBookChargeItemMappings.Delete")]
    public virtual async Task DeleteAsync(Guid id)
    {
        var accountBookChargeItemMapping = await _accountBookChargeItemMappingRepository.GetAsync(id);
        await _accountBookChargeItemMappingRepository.DeleteAsync(id);
        await _distributedEventBus.PublishAsync(new AccountBookChargeItemMappingDeletedEto
        {
            TenantId = accountBookChargeItemMapping.TenantId,
            AccountBookChargeItemMappings = [accountBookChargeItemMapping],
        });
    }

    /// <summary>
    /// Checks the inputs in order: both ids must be set, then the account book and charge item pair
    /// must not already exist for the current tenant. Only after that is the mapping inserted.
    /// </summary>
    [Authorize("FM.AccountBookChargeItemMappings.Create")]
    public virtual async Task<AccountBookChargeItemMappingDto> CreateAsync(AccountBookChargeItemMappingCreateDto input)
    {
        // An empty Guid counts as missing, because default for Guid is all zeros.
        if (input.AccountBookId == default)
        {
            throw new UserFriendlyException(L["The {0} field is required.", L["AccountBook"]]);
        }
        if (input.ChargeItemId == default)
        {
            throw new UserFriendlyException(L["The {0} field is required.", L["ChargeItem"]]);
        }
        // The duplicate check is scoped to CurrentTenant.Id, so the same pair may exist under a
        // different tenant.
        if (await _accountBookChargeItemMappingManager.IsExistingAsync(input.AccountBookId, input.ChargeItemId, CurrentTenant.Id))
        {
            throw new UserFriendlyException(L["AccountBookChargeItemMappingExisted"]);
        }
        var accountBookChargeItemMapping = ObjectMapper.Map<AccountBookChargeItemMappingCreateDto, AccountBookChargeItemMapping>(input);

        // The tenant is taken from the current context rather than from the input.
        accountBookChargeItemMapping.TenantId = CurrentTenant.Id;

        // autoSave makes the insert save at once, so the returned entity, including any values set
        // by the store, is what the event and the returned DTO carry.
        accountBookChargeItemMapping = await _accountBookChargeItemMappingRepository.InsertAsync(accountBookChargeItemMapping, autoSave: true);
       
        await _distributedEventBus.PublishAsync(new AccountBookChargeItemMappingCreatedEto
        {
            TenantId = accountBookChargeItemMapping.TenantId,
            AccountBookChargeItemMappings = [accountBookChargeItemMapping],
        });
        return ObjectMapper.Map<AccountBookChargeItemMapping, AccountBookChargeItemMappingDto>(accountBookChargeItemMapping);
    }

    /// <summary>
    /// Runs the same required-field and duplicate checks as CreateAsync before loading the record.
    /// </summary>
    [Authorize("FM.AccountBookChargeItemMappings.Edit")]
    public virtual async Task<AccountBookChargeItemMappingDto> UpdateAsync(Guid id, AccountBookChargeItemMappingUpdateDto input)
    {
        if (input.AccountBookId == default)
        {
            throw new UserFriendlyException(L["The {0} field is required.", L["AccountBook"]]);
        }
        if (input.ChargeItemId == default)
        {
            throw new UserFriendlyException(L["The {0} field is required.", L["ChargeItem"]]);
        }
        // The only difference from the create check is the extra id argument. Because this check
        // runs before the record is loaded, a duplicate pair is reported even when the id does not
        // exist.
        if (await _accountBookChargeItemMappingManager.IsExistingAsync(input.AccountBookId, input.ChargeItemId, CurrentTenant.Id, id))
        {
            throw new UserFriendlyException(L["AccountBookChargeItemMappingExisted"]);
        }
        // The input is mapped onto the loaded entity in place, so fields absent from the update
        // DTO keep their stored values; TenantId is not reassigned.
        var accountBookChargeItemMapping = await _accountBookChargeItemMappingRepository.GetAsync(id);
        ObjectMapper.Map(input, accountBookChargeItemMapping);

        accountBookChargeItemMapping = await _accountBookChargeItemMappingRepository.UpdateAsync(accountBookChargeItemMapping);

        // The event is published after UpdateAsync returns and carries the updated entity.
        await _distributedEventBus.PublishAsync(new AccountBookChargeItemMappingUpdatedEto
        {
            TenantId = accountBookChargeItemMapping.TenantId,
            AccountBookChargeItemMappings = [accountBookChargeItemMapping],
        });
        
        return ObjectMapper.Map<AccountBookChargeItemMapping, AccountBookChargeItemMappingDto>(accountBookChargeItemMapping);
    }

   
    #region private
    /// <summary>
    /// Payment method
    /// </summary>
    /// <returns></returns>
    private async Task<List<Payments.PaymentMethodDto>> GetAllPaymentMethodsAsync()
    {
        // Every payment method is read with no filter, ordered by DisplayOrder; that order sets
        // the order of the summary's payment method lists.
        var queryable = (await _paymentMethodRepository.GetQueryableAsync()).OrderBy(pm => pm.DisplayOrder);

        var paymentMethods = await AsyncExecuter.ToListAsync(queryable);
        
        return ObjectMapper.Map<List<Payments.PaymentMethod>, List<Payments.PaymentMethodDto>>(paymentMethods);
    }

    /// <summary>
    /// ChargeCategory
    /// </summary>
    /// <param name="chargeType"></param>
    /// <returns></returns>
    private async Task<List<ChargeCategoryDto>> GetChargeCategoriesAsync(ChargeType chargeType)
    {
        // Only categories of the given charge type are returned, ordered by DisplayOrder, which
        // sets the order of the summary's category lists.
        var queryable = (await _chargeCategoryRepository.GetQueryableAsync()).Where(x => x.ChargeType == chargeType).OrderBy(x => x.DisplayOrder);

        var chargeCategories = await AsyncExecuter.ToListAsync(queryable);

        return ObjectMapper.Map<List<ChargeCategory>, List<ChargeCategoryDto>>(chargeCategories);
    }
    #endregion
}
