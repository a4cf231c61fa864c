namespace TalvoNix.JobProgressServices
{
    /// <summary>
    /// Names of the payment-approval columns that the payment-approval detail and factory refer to.
    /// </summary>
    internal static class DatabaseColumnName
    {
        public const string AlternateUnitOfMeasureUID = "AlternateUnitOfMeasureUID";
        public const string ContactUID = "ContactUID";
        public const string CurrencyUID = "CurrencyUID";
        public const string Description = "Description";
        public const string ExpenseType = "ExpenseType";
        public const string Note = "Note";
        public const string PaymentApprovalUID = "PaymentApprovalUID";
        public const string ProgressItemDetailExpenseUID = "ProgressItemDetailExpenseUID";
        public const string Quantity = "Quantity";
        public const string ResourceUID = "ResourceUID";
        public const string RowNumber = "RowNumber";
        public const string TimesheetNumber = "TimesheetNumber";
        public const string TotalCost = "TotalCost";
        public const string UnitOfMeasureUID = "UnitOfMeasureUID";
        public const string UserTag1UID = "UserTag1UID";
        public const string UserTag2UID = "UserTag2UID";
        public const string UserTag3UID = "UserTag3UID";
    }
}
