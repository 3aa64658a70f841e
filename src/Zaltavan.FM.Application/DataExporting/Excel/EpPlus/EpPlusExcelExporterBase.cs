/*
 * Builds Excel workbooks in memory with EPPlus and stores their bytes in the temp file cache under
 * the FileDto's FileToken. A subclass calls CreateExcelPackageAsync with a callback that fills the
 * package. Inside the callback it usually calls AddHeader to write bold headers into row 1, and
 * AddObjects to write one row per item and one column per selector. SaveAsync then serializes the
 * package, and the package is disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using OfficeOpenXml;
using OfficeOpenXml.DataValidation;
using OfficeOpenXml.Style;
using OfficeOpenXml.Table;
using Volo.Abp.DependencyInjection;
using Zaltavan.FM.Storage;
using Zaltavan.FM.Shared;

namespace Zaltavan.FM.DataExporting.Excel.EpPlus;

public abstract class EpPlusExcelExporterBase : FMAppService, ITransientDependency
{
    private readonly ITempFileCacheManager _tempFileCacheManager;

    protected EpPlusExcelExporterBase(ITempFileCacheManager tempFileCacheManager)
    {
        _tempFileCacheManager = tempFileCacheManager;
    }

    protected async Task<FileDto> CreateExcelPackageAsync(string fileName, Action<ExcelPackage> creator)
    {
        var file = new FileDto(fileName, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
        using (var excelPackage = new ExcelPackage())
        {
            // The callback must make every sheet change now, because the package is saved right
            // after it returns and is disposed when the using block ends.
            creator(excelPackage);
            await SaveAsync(excelPackage, file);
        }

        return file;
    }

    protected void AddHeader(ExcelWorksheet sheet, params string[] headerTexts)
    {
        if (headerTexts.IsNullOrEmpty())
            return;

        // EPPlus cells are 1-based, so header i goes to column i+1: three texts fill A1, B1 and
        // C1.
        for (var i = 0; i < headerTexts.Length; i++) AddHeader(sheet, i + 1, headerTexts[i]);
    }

    protected void AddHeader(ExcelWorksheet sheet, int columnIndex, string headerText)
    {
        sheet.Cells[1, columnIndex].Value = headerText;
        sheet.Cells[1, columnIndex].Style.Font.Bold = true;
    }

    protected void AddObjects<T>(ExcelWorksheet sheet, int startRowIndex, IList<T> items,
        params Func<T, object>[] propertySelectors)
    {
        if (items.IsNullOrEmpty() || propertySelectors.IsNullOrEmpty())
            return;

        // Item i goes to row i+startRowIndex and selector j to column j+1. For example, with
        // startRowIndex 2, item 0 fills row 2 just under the headers, and a second selector writes
        // column B.
        for (var i = 0; i < items.Count; i++)
        for (var j = 0; j < propertySelectors.Length; j++)
            sheet.Cells[i + startRowIndex, j + 1].Value = propertySelectors[j](items[i]);
    }

    protected async Task SaveAsync(ExcelPackage excelPackage, FileDto file)
    {
        await _tempFileCacheManager.SetFileAsync(file.FileToken, excelPackage.GetAsByteArray());
    }
}
