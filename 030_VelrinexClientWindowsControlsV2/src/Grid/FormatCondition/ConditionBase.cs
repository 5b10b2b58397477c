/*
 * Abstract base for grid format conditions, holding an identifying string and a Style that only
 * the constructor or subclasses can set, since the setters are protected.
 */
using System;
using System.Windows;

namespace Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition
{
    public abstract class ConditionBase
    {
        protected ConditionBase(string guid, Style style)
        {
            Style = style;
            // A null or empty guid is replaced by a fresh GUID string, so every condition ends up
            // with a non-empty identifier.
            Guid = string.IsNullOrEmpty(guid) 
                ? System.Guid.NewGuid().ToString()
                : guid;
        }


        private string _guid;

        private Style _style;

        public string Guid 
        { 
            get => _guid;
            protected set 
            { 
                _guid = value;
            } 
        }

        public Style Style 
        { 
            get => _style; 
            protected set
            {
                _style = value;
            }
        }
    }
}
