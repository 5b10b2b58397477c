/*
 * Builds control names for a detail view design by appending a counter to a base string and
 * raising it until no existing control name matches, ignoring case.
 */
using System;
using System.Linq;
using Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView;

namespace Velrinex.Client.Common.DetailView
{
    public abstract class DetailViewViewModelHelpers
    {
        /// <summary>
        /// Returns a new unique field control name based on provided name.
        /// </summary>
        public static string GetNewFieldControlName(string name, DetailViewDesignJson design) 
        {
            string FName = name;
            string RName;
            int Idx = 1;
            
            // Counting starts at 1, so "Text" first yields "Text1"; if a control named "text1"
            // exists, the next candidate is "Text2".
            do 
            {
                RName = $"{FName}{Idx}";
                Idx++;
            } 
            while (design.Controls?.FirstOrDefault(j => string.Equals(RName, j.Name, StringComparison.OrdinalIgnoreCase)) != null);

            return RName;
        }

        public static string GetNewControlName(string prefix, DetailViewDesignJson design) 
        {
            int iDx = 1;
            string newControlName;

            // When Controls is null, the loop condition is false, so the first candidate, prefix
            // plus 1, is returned.
            do
            {
                newControlName = $"{prefix}{iDx}";
                iDx++;
            } 
            while (design.Controls?.FirstOrDefault(json => string.Equals(newControlName, json.Name, StringComparison.OrdinalIgnoreCase)) != null);

            return newControlName;
        }
    }
}
