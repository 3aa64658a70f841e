/*
 * Direction of an account book relation; values start at 1, leaving the default 0 unnamed.
 */
namespace Zaltavan.FM.Accounts;

public enum AccountBookRelationType
{
    parent = 1,
    children = 2
}
