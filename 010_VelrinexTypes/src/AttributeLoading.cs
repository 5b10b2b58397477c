/*
 * Marks a class or struct with a plugin name and an integer load position. Both are public fields
 * set by the constructor.
 */
using System;

namespace Velrinex.Types
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class AttributeLoading : Attribute
    {
        #region Konstruktor

        public AttributeLoading(string plugin, int loadPosition)
        {
            Plugin = plugin;
            LoadPosition = loadPosition;
        }

        #endregion

        #region Datenfelder

        public string Plugin;

        public int LoadPosition;

        #endregion
    }
}
