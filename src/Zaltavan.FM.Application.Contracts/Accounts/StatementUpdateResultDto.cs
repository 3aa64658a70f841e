/*
 * Carries a statement's check result code and remark for an update.
 */
namespace Zaltavan.FM.Accounts;

public class StatementUpdateResultDto
{
    public int? StatementResult { get; set; }
    public string? ResultRemark { get; set; }
}
