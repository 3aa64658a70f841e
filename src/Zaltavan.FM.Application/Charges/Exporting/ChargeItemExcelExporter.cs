/*
 * Builds an Excel workbook of charge items and returns it as a file DTO through the base class's
 * package creation. The callback adds one localized worksheet and a header row, writes one data
 * row per item, then formats two date columns, whose positions depend on the order of the header
 * and selector lists.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Zaltavan.FM.DataExporting.Excel.EpPlus;
using Zaltavan.FM.Shared;
using Zaltavan.FM.Storage;

namespace Zaltavan.FM.Charges.Exporting;

public class ChargeItemExcelExporter : EpPlusExcelExporterBase, IChargeItemExcelExporter
{
    private readonly ITempFileCacheManager _tempFileCacheManager;

    public ChargeItemExcelExporter(ITempFileCacheManager tempFileCacheManager) :
        base(tempFileCacheManager)
    {
        _tempFileCacheManager = tempFileCacheManager;
    }

    public virtual async Task<FileDto> ExportToFile(List<ChargeItemWithNavigationPropertiesDto> chargeItems)
    {
        return await CreateExcelPackageAsync(
            $"charge-items-{Clock.Now:yyyy-MM-dd-HH-mm-ss}.xlsx",
            excelPackage =>
            {
                var worksheet = excelPackage.Workbook.Worksheets.Add(L["ChargeItems"]);
                worksheet.OutLineApplyStyle = true;

                AddHeader(
                    worksheet,
                    L["SerialNumber"],
                    L["Name"],
                    L["ChargeType"],
                    L["ChargeCategory"],
                    L["ChargeDate"],
                    L["Accrued"],
                    L["Actual"],
                    L["PaymentMethod"],
                    L["CreationTime"],
                    L["OperatorId"]
                );

                // Data starts at row 2, below the header, and selectors must keep the header's
                // order. The charge type's integer value builds a localization key, so value 3
                // gives "Enum:ChargeType:3". Amounts are written as "N2" text, a missing payment
                // method gives a null value, and the operator's surname and name are joined with
                // no separator.
                AddObjects(
                    worksheet, 2, chargeItems,
                    _ => _.ChargeItem.SerialNumber,
                    _ => _.ChargeItem.Name,
                    _ => L[$"Enum:ChargeType:{(int)_.ChargeItem.ChargeType}"],
                    _ => _.ChargeCategory.DisplayName,
                    _ => _.ChargeItem.ChargeDate,
                    _ => _.ChargeItem.Accrued.ToString("N2"),
                    _ => _.ChargeItem.Actual.ToString("N2"),
                    _ => _.PaymentMethod?.DisplayName,
                    _ => _.ChargeItem.CreationTime,
                    _ => _.OperatorUser.Surname  + _.OperatorUser.Name
                );

                // Column 5 is the fifth selector, ChargeDate.
                var chargeDateColumn = worksheet.Column(5);
                chargeDateColumn.Style.Numberformat.Format = "yyyy-MM-dd";
                chargeDateColumn.AutoFit();

                // Column 9 is the ninth selector, CreationTime.
                var creationTimeColumn = worksheet.Column(9);
                creationTimeColumn.Style.Numberformat.Format = "yyyy-MM-dd HH:mm:ss";
                creationTimeColumn.AutoFit();
            });
    }
}
