/*
 * Declares an asynchronous contract that turns a list of charge items into a FileDto.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaltavan.FM.Shared;

namespace Zaltavan.FM.Charges.Exporting;
public interface IChargeItemExcelExporter
{
    Task<FileDto> ExportToFile(List<ChargeItemWithNavigationPropertiesDto> chargeItems);
}
