/*
 * List of server objects with a lookup that returns the first entry whose name matches exactly, or
 * null when none does.
 */
using System.Collections.Generic;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector.Entities
{
    public class CServerObjects : List<IServerObject>, IServerObjects
    {
        public IServerObject Item(string name)
        {
            // Find returns the first match in list order, so with duplicate names later entries
            // are never returned; the comparison is case-sensitive.
            return Find(so => so.Name == name);
        }

    }
}
