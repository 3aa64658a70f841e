using Volo.Abp.Application.Dtos;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Permissions;
using Microsoft.AspNetCore.Authorization;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Services;
using Volo.Abp.Timing;

namespace Zaltavan.FM.Accounts
{

    [RemoteService(IsEnabled = false)]
    [Authorize(FMPermissions.Statements.Default)]
    public class StatementAppService : ApplicationService, IStatementAppService

    {
        private readonly IStatementRepository _statementRepository;
        /// <summary>
        /// The clock supplies the checking timestamp in UpdateResultAsync, so that time comes from
        /// ABP's clock settings and not from DateTime directly.
        /// </summary>
        private readonly IClock _clock;


        public StatementAppService(IStatementRepository statementRepository, IClock clock)
        {
            _statementRepository = statementRepository; _clock = clock;
        }

        public virtual async Task<PagedResultDto<StatementDto>> GetListAsync(GetStatementsInput input)
        {
            // The count and the list take the same filters in the same order. A new filter must be
            // added to both calls, or TotalCount will stop matching the items that can be paged.
            var totalCount = await _statementRepository.GetCountAsync(input.FilterText, input.Name, input.Alias, input.DisplayName, input.CheckingDateTimeMin, input.CheckingDateTimeMax, input.BeginTimeMin, input.BeginTimeMax, input.EndTimeMin, input.EndTimeMax, input.SerialNumber, input.Currency, input.BeginningBalanceMin, input.BeginningBalanceMax, input.EndingBalanceMin, input.EndingBalanceMax, input.IncomeTotalMin, input.IncomeTotalMax, input.ExpenseTotalMin, input.ExpenseTotalMax, input.BalanceMin, input.BalanceMax, input.StatementType, input.StatementResult, input.ResultRemark, input.Description, input.StatementDateMin, input.StatementDateMax);
            var items = await _statementRepository.GetListAsync(input.FilterText, input.Name, input.Alias, input.DisplayName, input.CheckingDateTimeMin, input.CheckingDateTimeMax, input.BeginTimeMin, input.BeginTimeMax, input.EndTimeMin, input.EndTimeMax, input.SerialNumber, input.Currency, input.BeginningBalanceMin, input.BeginningBalanceMax, input.EndingBalanceMin, input.EndingBalanceMax, input.IncomeTotalMin, input.IncomeTotalMax, input.ExpenseTotalMin, input.ExpenseTotalMax, input.BalanceMin, input.BalanceMax, input.StatementType, input.StatementResult, input.ResultRemark, input.Description, input.StatementDateMin, input.StatementDateMax, input.Sorting, input.MaxResultCount, input.SkipCount);

            return new PagedResultDto<StatementDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<System.Collections.Generic.List<Statement>, System.Collections.Generic.List<StatementDto>>(items)
            };
        }

        public virtual async Task<StatementDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<Statement, StatementDto>(await _statementRepository.GetAsync(id));
        }

        [Authorize(FMPermissions.Statements.Delete)]
        public virtual async Task DeleteAsync(Guid id)
        {
            await _statementRepository.DeleteAsync(id);
        }

        [Authorize(FMPermissions.Statements.Create)]
        public virtual async Task<StatementDto> CreateAsync(StatementCreateDto input)
        {
            var statement = ObjectMapper.Map<StatementCreateDto, Statement>(input);
            // Set after mapping, so it replaces any tenant value the mapping may have given. The
            // new statement always belongs to the caller's current tenant, which is null for the
            // host.
            statement.TenantId = CurrentTenant.Id;

            // autoSave flushes the insert at once, so the returned entity and DTO show the saved
            // state.
            statement = await _statementRepository.InsertAsync(statement, autoSave: true);

            return ObjectMapper.Map<Statement, StatementDto>(statement);
        }

        [Authorize(FMPermissions.Statements.Edit)]
        public virtual async Task<StatementDto> UpdateAsync(Guid id, StatementUpdateDto input)
        {
            var statement = await _statementRepository.GetAsync(id);
            // Copies the input onto the loaded entity in place, so fields the mapping leaves out
            // keep their stored values.
            ObjectMapper.Map(input, statement);

            statement = await _statementRepository.UpdateAsync(statement);

            return ObjectMapper.Map<Statement, StatementDto>(statement);
        }

        [Authorize(FMPermissions.Statements.AccountChecking)]
        public virtual async Task<StatementDto> UpdateResultAsync(Guid id, StatementUpdateResultDto input)
        {
            var statement = await _statementRepository.GetAsync(id);
            statement.StatementResult = input.StatementResult;
            statement.ResultRemark = input.ResultRemark;
            // Each call overwrites CheckingDateTime with the present time, so it shows the most
            // recent check, not the first one.
            statement.CheckingDateTime = _clock.Now;

            statement = await _statementRepository.UpdateAsync(statement);

            return ObjectMapper.Map<Statement, StatementDto>(statement);
        }
    }
}
