/*
 * Defines how a call context stores and returns the id of its journal entry.
 */
namespace Velrinex.Client.Windows.TelephonyIntegration;

public interface ICallContext
{
    void SetJournalId(string id);
    string GetJournalId();
}
