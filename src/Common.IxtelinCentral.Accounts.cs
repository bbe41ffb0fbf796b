/*
 * Declares a single boolean check of whether a user is logged in.
 */
namespace Common.IxtelinCentral.Accounts
{
    public interface IAccounts
    {
        bool IsLoggedInUser();
    }
}
