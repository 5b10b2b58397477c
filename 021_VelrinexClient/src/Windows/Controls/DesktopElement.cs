/*
 * Records one element shown on a desktop together with its parent element, header and associated
 * object. It also keeps per-element state: search text with a selection range, dashboard variable
 * values and desktop extensions. Element, Header and Object are read-only fields fixed by the
 * constructor, while the rest are plain properties that callers fill and read later.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;

namespace Velrinex.Client.Windows.Controls
{
    public class DesktopElement : IDisposable
    {
        public readonly UIElement Element;
        public readonly object Object;
        public readonly string Header;
        private UIElement m_ParentElement;
        private string m_SearchText;
        /// <summary>
        /// Selection start and length begin at 0, which is an empty selection at the start of the
        /// search text.
        /// </summary>
        private int m_SearchTextSelectionStart;
        private int m_SearchTextSelectionLength;
        /// <summary>
        /// Variables and DesktopExtensions start as null in both constructors, so readers must
        /// check for null before use.
        /// </summary>
        private List<DashboardVariableWithValueViewModel> m_Variables;
        private List<DesktopExtensionViewModel> m_DesktopExtensions;

        /// <summary>
        /// This overload leaves ParentElement and Object null and Header empty.
        /// </summary>
        public DesktopElement(UIElement element)
        {
            this.Header = string.Empty;
            this.m_SearchText = string.Empty;
            this.Element = element;
        }

        public DesktopElement(UIElement element, UIElement parentElement, string header, object elementObject)
        {
            // Header is first set to empty and then overwritten by the argument, so passing a null
            // header still leaves Header null.
            this.Header = string.Empty;
            this.m_SearchText = string.Empty;
            this.Element = element;
            this.ParentElement = parentElement;
            this.Header = header;
            this.Object = elementObject;
        }

        public UIElement ParentElement
        {
            get => this.m_ParentElement;
            set => this.m_ParentElement = value;
        }

        public string SearchText
        {
            get => this.m_SearchText;
            set => this.m_SearchText = value;
        }

        public int SearchTextSelectionStart
        {
            get => this.m_SearchTextSelectionStart;
            set => this.m_SearchTextSelectionStart = value;
        }

        public int SearchTextSelectionLength
        {
            get => this.m_SearchTextSelectionLength;
            set => this.m_SearchTextSelectionLength = value;
        }

        public List<DashboardVariableWithValueViewModel> Variables
        {
            get => this.m_Variables;
            set => this.m_Variables = value;
        }

        public List<DesktopExtensionViewModel> DesktopExtensions
        {
            get => this.m_DesktopExtensions;
            set => this.m_DesktopExtensions = value;
        }

        public void Dispose()
        {
            // Only the references are dropped; the lists themselves are not emptied, so other
            // holders keep their contents. A second Dispose call just assigns null again.
            this.Variables = null;
            this.DesktopExtensions = null;
        }
    }
}
