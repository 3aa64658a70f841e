/*
 * Computes the next charge-item serial number within one tenant and charge category. It takes the
 * category Code as a prefix, scans the existing serials for the largest numeric suffix, and
 * returns that suffix plus one, padded to at least four digits.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;

namespace Zaltavan.FM.Charges;

public class ChargeItemManager : DomainService, IChargeItemManager
{
    private readonly IRepository<ChargeCategory, Guid> _chargeCategoryRepository;
    private readonly IRepository<ChargeItem, Guid> _chargeItemRepository;

    public ChargeItemManager(IRepository<ChargeCategory, Guid> chargeCategoryRepository, IRepository<ChargeItem, Guid> chargeItemRepository)
    {
        _chargeCategoryRepository = chargeCategoryRepository;
        _chargeItemRepository = chargeItemRepository;
    }

    public virtual async Task<string> GetNewSerialNumber(Guid? tenantId, Guid? chargeCategoryId)
    {
        var code = string.Empty;
        if (chargeCategoryId.HasValue)
        {
            // GetAsync throws if the category id does not exist. When no category is given, the
            // prefix stays empty and any all-digit serial counts.
            var chargeCategory = await _chargeCategoryRepository.GetAsync(chargeCategoryId.Value);
            code = chargeCategory.Code ?? string.Empty;
        }

        var query = (await _chargeItemRepository.GetQueryableAsync())
            .Where(x => x.TenantId == tenantId && x.ChargeCategoryId == chargeCategoryId)
            .Select(x => x.SerialNumber);
        var serialNumbers = await AsyncExecuter.ToListAsync(query);

        var lastNumber = 0;
        foreach (var serialNumber in serialNumbers)
        {
            // A serial counts only if it is longer than the prefix, starts with it under ordinal
            // comparison, and has a remainder that parses under NumberStyles.None. That style
            // rejects signs, spaces and separators. Suffixes too large for int fail the parse and
            // are skipped.
            if (serialNumber != null
                && serialNumber.Length > code.Length
                && serialNumber.StartsWith(code, StringComparison.Ordinal)
                && int.TryParse(serialNumber.Substring(code.Length), NumberStyles.None, CultureInfo.InvariantCulture, out var number)
                && number > lastNumber)
            {
                lastNumber = number;
            }
        }

        // Example: prefix AB with serials AB0007, AB0012 and ABX1 yields 12, so the result is
        // AB0013. With no serials the result is AB0001. D4 sets only a minimum width, so 10000 is
        // printed in full.
        return code + (lastNumber + 1).ToString("D4", CultureInfo.InvariantCulture);
    }
}
