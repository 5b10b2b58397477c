/*
 * Detects name clashes between AD users being imported and existing database users, lets each
 * clash be resolved, and then turns the outcome into user mappings. Check indexes the database
 * users by name and records one item per AD user, flagging those whose name is already taken.
 * RenameItem resolves an item by giving the AD user's database user a new free name. GetMappings
 * then reads every item's resolution to produce Import or NewMapping entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping
{
    public class DuplicateCheckResult
    {
        /// <summary>
        /// Name index of database users, built by Check and updated by RenameItem. It is null on an
        /// instance made with the constructor, so the instance methods rely on Check having built
        /// the object.
        /// </summary>
        private Dictionary<string, VelrinexUser> dic;
        public List<DuplicateCheckResultItem> ResultItems { get; set; } = new List<DuplicateCheckResultItem>();

        /// <summary>
        /// True when no item still needs a decision, which also holds for an empty list.
        /// </summary>
        public bool IsOK => ResultItems.TrueForAll(r => !r.NeedsResolution);

        /// <summary>
        /// Makes at most one mapping per item based on its resolution; cancelled items yield none,
        /// so the result can be shorter than ResultItems.
        /// </summary>
        public List<UserMapping.ViewModels.UserMapping> GetMappings()
        {
            List<UserMapping.ViewModels.UserMapping> ret = new List<ViewModels.UserMapping>();

            foreach (DuplicateCheckResultItem i in ResultItems)
            {

                UserMapping.ViewModels.UserMapping mapping = null;
                if (i.Resolution != null)
                {
                    switch (i.Resolution.Value)
                    {
                        case DuplicateResolutions.Cancel:
                            //Do nothing
                            break;
                        case DuplicateResolutions.Rename:
                            UserMapping.ViewModels.UserMapping importMapping = new ViewModels.UserMapping(MappingType.Import);
                            importMapping.DbUser = i.VelrinexUser;
                            importMapping.AdUser = i.AdUser;
                            mapping = importMapping;
                            break;
                        // Links the AD account to the existing database user that CheckAdUser
                        // stored on the item.
                        case DuplicateResolutions.MapToExisting:
                            UserMapping.ViewModels.UserMapping newMapping = new ViewModels.UserMapping(MappingType.NewMapping);
                            newMapping.DbUser = i.VelrinexUser;
                            newMapping.AdUser = i.AdUser;
                            mapping = newMapping;
                            break;
                        default:
                            throw new ArgumentException("invalid enum");
                    }
                }
                else
                {
                    // With no resolution set, the AD user's own database user is imported under
                    // its current name.
                    UserMapping.ViewModels.UserMapping map = new ViewModels.UserMapping(MappingType.Import);
                    map.DbUser = i.AdUser.VelrinexUser;
                    map.AdUser = i.AdUser;
                    mapping = map;
                }

                if (mapping != null)
                {
                    ret.Add(mapping);
                }
            }

            return ret;
        }

        public static DuplicateCheckResult Check(DomainUserViewModel[] adUsers, List<VelrinexUser> velrinexUsers)
        {
            DuplicateCheckResult res = new DuplicateCheckResult();
            // ToDictionary throws if two database users share a name.
            res.dic = velrinexUsers.ToDictionary(u => u.Name, u => u);

            foreach ( DomainUserViewModel adUser in adUsers)
            {
                res.CheckAdUser(adUser);
            }

            return res;
        }

        public bool IsUserNameTaken(string name, out VelrinexUser velrinexUser)
        {
            return dic.TryGetValue(name, out velrinexUser );
        }

        public void RenameItem(DuplicateCheckResultItem item)
        {
            item.NeedsResolution = false;
            item.Resolution = DuplicateResolutions.Rename;
            // Replaces the clashing user stored by CheckAdUser with the AD user's own database
            // user.
            item.VelrinexUser = item.AdUser.VelrinexUser;
            dic.Remove(item.VelrinexUser.Name);
            // Example: jdoe from domain CORP becomes jdoe_CORP0, or jdoe_CORP1 if that name is
            // taken.
            item.VelrinexUser.Name = GetMeSomethingdifferent(item.VelrinexUser.Name + "_" + item.AdUser.Domain);
            // Registering the new name makes later renames treat it as taken.
            dic[item.VelrinexUser.Name] = item.VelrinexUser;
        }

        private string GetMeSomethingdifferent(string a)
        {
            string ret;
            // Counts up from 0 and returns the first candidate absent from dic.
            for (int i = 0; ; i++)
            {
                ret = $"{a}{i}";
                if (!dic.ContainsKey(ret))
                {
                    return ret;
                }
            }
        }

        public void CheckAdUser(DomainUserViewModel adUser)
        {
            // A matching name stores the existing database user on the item, so that MapToExisting
            // can link to it.
            if (!dic.TryGetValue(adUser.Name, out VelrinexUser u))
            {
                ResultItems.Add(new DuplicateCheckResultItem { NeedsResolution = false, AdUser = adUser, VelrinexUser = adUser.VelrinexUser });
                return;
            }

            ResultItems.Add(new DuplicateCheckResultItem { NeedsResolution = true, AdUser = adUser, VelrinexUser = u });
        }
    }
}
