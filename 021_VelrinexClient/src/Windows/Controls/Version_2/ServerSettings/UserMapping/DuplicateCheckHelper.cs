/*
 * Checks domain users against Velrinex users for duplicates and returns the check's mappings. If
 * the check is not OK, it first shows the resolver dialog, built on the same result object that
 * GetMappings later reads.
 */
using System.Collections.Generic;
using Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping
{
    public class DuplicateCheckHelper
    {
        public static List<UserMapping.ViewModels.UserMapping> ResolveDuplicates(DomainUserViewModel[] adUsers, List<VelrinexUser> velrinexUsers)
        {
            DuplicateCheckResult dup = DuplicateCheckResult.Check(adUsers, velrinexUsers);

            if (!dup.IsOK)
            {
                bool? dummy = new DuplicateResolverWindow(new DuplicateResolverWindowViewModel(dup)).ShowDialog();
                // Only an explicit false from ShowDialog yields an empty list. A null or true
                // result falls through to the mappings.
                if (dummy != null && dummy.Value == false)
                {
                    return new List<UserMapping.ViewModels.UserMapping>();
                }
            }


            return dup.GetMappings();
        }
    }
}
