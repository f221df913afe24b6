/*
 * Route constants for customer options and rewards, each "/CustomerOption/" plus the constant's
 * own name, e.g. ApplyRewards is "/CustomerOption/ApplyRewards".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiCustomerOptionRoutes
    {
        public const string Scope = "/CustomerOption/";
        /// <summary>
        /// CustomerOptions, CustomerOptionsByLogin, CustomerOptionByReference and CustomerOption
        /// all begin with the same text, and OptionForCustomers differs from OptionForCustomer only
        /// by a trailing s, so these paths must be compared whole.
        /// </summary>
        public const string CustomerOptions = Scope + "CustomerOptions";
        public const string CustomerOptionsByLogin = Scope + "CustomerOptionsByLogin";
        public const string CustomerOptionByReference = Scope + "CustomerOptionByReference";
        public const string CustomerOption = Scope + "CustomerOption";
        public const string CancelCustomerOption = Scope + "CancelCustomerOption";
        public const string CloseCustomerOption = Scope + "CloseCustomerOption";
        public const string RestoreCustomerOption = Scope + "RestoreCustomerOption";
        public const string AddFidPointOperation = Scope + "AddFidPointOperation";
        public const string OptionForCustomers = Scope + "OptionForCustomers";
        public const string OptionForCustomer = Scope + "OptionForCustomer";
        public const string RewardContext = Scope + "RewardContext";
        public const string RewardPlan = Scope + "RewardPlan";
        public const string ApplyRewards = Scope + "ApplyRewards";
        public const string ReleaseReward = Scope + "ReleaseReward";
        public const string ApplyDiscount = Scope + "ApplyDiscount";
    }
}
