/*
 * Permission name constants, one nested class per feature, each built from a Default name plus
 * dotted suffixes for create, edit and delete, so every action name begins with its feature's
 * name.
 */
namespace Zaltavan.FM.Permissions;

public static class FMPermissions
{
    public static class AccountBooks
    {
        /// <summary>
        /// Example: Create becomes FM.AccountBooks.Create; changing Default renames all four at
        /// once, so grants stored under the old names stop matching.
        /// </summary>
        public const string Default = "FM.AccountBooks";
        public const string Create = Default + ".Create";
        public const string Edit = Default + ".Edit";
        public const string Delete = Default + ".Delete";
    }

    public static class AccountBookRelations
    {
        /// <summary>
        /// The same four-name pattern repeats here and in each class below, giving
        /// FM.AccountBookRelations.Edit and so on.
        /// </summary>
        public const string Default = "FM.AccountBookRelations";
        public const string Create = Default + ".Create";
        public const string Edit = Default + ".Edit";
        public const string Delete = Default + ".Delete";
    }

    public static class ChargeCategories
    {
        public const string Default = "FM.ChargeCategories";
        public const string Create = Default + ".Create";
        public const string Edit = Default + ".Edit";
        public const string Delete = Default + ".Delete";
    }

    public static class ChargeItems
    {
        public const string Default = "FM.ChargeItems";
        public const string Create = Default + ".Create";
        public const string Edit = Default + ".Edit";
        public const string Delete = Default + ".Delete";
    }

    public static class Statements
    {
        public const string Default = "FM.Statements";
        public const string Create = Default + ".Create";
        public const string Edit = Default + ".Edit";
        public const string Delete = Default + ".Delete";
        /// <summary>
        /// Statements alone adds a fifth action, FM.Statements.AccountChecking.
        /// </summary>
        public const string AccountChecking = Default + ".AccountChecking";
    }
}
