/*
 * Builds IntelliPrompt completion and signature lists for a Lua editor from a single
 * snapshot-change event. The constructor runs signature creation and then completion building
 * once, so both public lists are fixed for the life of an instance and each change needs a new
 * instance. Both steps read the text just before the changed range. Small helpers pull the
 * preceding word, character or dotted expression out of the new snapshot, and members are looked
 * up in a static table of class models keyed by link name.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using Velrinex.Client.Windows.Controls.LuaEditor.Models;
using Velrinex.Client.Windows.Controls.LuaEditor.Interfaces;
using Velrinex.Client.Common.Lua;

namespace Velrinex.Client.Windows.Controls.LuaEditor
{
    public class CompletionHelper
    {
        /// <summary>
        /// Static table shared by every instance. Lookups use Single on LinkName, so each LinkName
        /// tested below must appear exactly once, or Single throws.
        /// </summary>
        private static readonly List<Interfaces.IClassModel> Models = new List<Interfaces.IClassModel>()
        {
            new ClassModel<IUserInterface>{LinkName = "UserInterface", Comment = "User interface functions"},
            new ClassModel<IDevice>{LinkName = "Device", Comment = "Device functions"},
            new ClassModel<ILuaLogger>{LinkName = "LuaLogger", Comment = "Logging functions"},
            new ClassModel<IUtils>{LinkName = "Utils", Comment = "Utility functions"},
            new ClassModel<Common.ServerConnector.ServerConnector>{LinkName = "ServerConnector", Comment = "Server connector functions"},
            new ClassModel<ILuaEngine>{LinkName="LuaEngine", Comment = "Lua engine functions"}
        };
        /// <summary>
        /// The one change event every helper reads; all offsets below are taken relative to the
        /// start of its ChangedSnapshotRange within NewSnapshot.
        /// </summary>
        private readonly EditorSnapshotChangedEventArgs editorSnapshotChangedEventArgs;
        private readonly List<CompletionItem> completionItems;
        /// <summary>
        /// Starts empty and is replaced only when '(' follows a UserInterface member name, so
        /// callers see an empty list in every other case.
        /// </summary>
        private List<SignatureItem> signatureItems = new List<SignatureItem>();
        public List<CompletionItem> CompletionItems
        {
            get { return completionItems; }
        }
        public List<SignatureItem> SignatureItems
        {
            get { return signatureItems; }
            private set { signatureItems = value; }
        }

        public CompletionHelper(EditorSnapshotChangedEventArgs editorSnapshotChangedEventArgs)
        {
            this.editorSnapshotChangedEventArgs = editorSnapshotChangedEventArgs;
            completionItems = new List<CompletionItem>();
            CreateSignatures();
            BuildCompletionList();
        }
        private void CreateSignatures()
        {
            // Example: typing '(' after 'UserInterface.Show' passes all three checks; the backward
            // walk yields 'UserInterface.Show' and GetClassName cuts it to 'UserInterface'.
            if (editorSnapshotChangedEventArgs.TypedText == "(" && IsMemberAccess() && GetClassName(GetExpressionAtPosition()) == "UserInterface")
            {
                // Every overload whose name equals the word before '(' becomes one signature,
                // shown as the method model's string form.
                SignatureItems = Models.Single(a => a.LinkName == "UserInterface")
                    .PublicMethods.Where(IsMethodAtPosition)
                    .Select(pm => new SignatureItem(new PlainTextContentProvider(pm.ToString())))
                    .ToList();
            }
        }
        void BuildCompletionList()
        {
            string word;
            // At the start of a fresh word not preceded by '.' or ':', the six class names
            // themselves are offered with their comments, and the return keeps any member list
            // from being mixed in.
            if (editorSnapshotChangedEventArgs.IsTypedWordStart && GetPreviousCharacter() != "." && GetPreviousCharacter() != ":")
            {
                //All elements
                completionItems.AddRange(Models.Select(n => new CompletionItem(n.LinkName, new CommonImageSourceProvider(CommonImageKind.ClassPublic), new PlainTextContentProvider(n.Comment))));
                return;
            }

            // After '.', only methods are offered, and overloads that share a name collapse to the
            // first one, so each name appears once. Only the five names tested below produce
            // items; any other word adds nothing.
            if (editorSnapshotChangedEventArgs.TypedText == "." && !string.IsNullOrEmpty(GetWordAtPosition()))
            {
                word = GetWordAtPosition();
                if (word == "UserInterface")
                {
                    completionItems.AddRange(Models.Single(a => a.LinkName == "UserInterface").PublicMethods.GroupBy(pm => pm.Name).Select(pm => pm.First()).Select(pp => pp.ToCompletionItem()));
                }
                else if (word == "Device")
                {
                    completionItems.AddRange(Models.Single(a => a.LinkName == "Device").PublicMethods.GroupBy(pm => pm.Name).Select(pm => pm.First()).Select(pp => pp.ToCompletionItem()));
                }
                else if (word == "Utils")
                {
                    completionItems.AddRange(Models.Single(a => a.LinkName == "Utils").PublicMethods.GroupBy(pm => pm.Name).Select(pm => pm.First()).Select(pp => pp.ToCompletionItem()));
                }
                else if (word == "ServerConnector")
                {
                    completionItems.AddRange(Models.Single(a => a.LinkName == "ServerConnector").PublicMethods.GroupBy(pm => pm.Name).Select(pm => pm.First()).Select(pp => pp.ToCompletionItem()));
                }
                else if (word == "LuaEngine")
                {
                    completionItems.AddRange(Models.Single(a => a.LinkName == "LuaEngine").PublicMethods.GroupBy(pm => pm.Name).Select(pm => pm.First()).Select(pp => pp.ToCompletionItem()));
                }
            }
            else if (editorSnapshotChangedEventArgs.TypedText == ":" && !string.IsNullOrEmpty(GetWordAtPosition()))
            {
                // After ':', static properties, instance properties and every method overload are
                // added in that order, with no collapsing of overloads.
                word = GetWordAtPosition();
                if (word == "UserInterface")
                {
                    completionItems.AddRange(Models.Single(a => a.LinkName == "UserInterface").PublicStaticProperties.Select(pp => pp.ToCompletionItem()));
                    completionItems.AddRange(Models.Single(a => a.LinkName == "UserInterface").PublicProperties.Select(pp => pp.ToCompletionItem()));
                    completionItems.AddRange(Models.Single(a => a.LinkName == "UserInterface").PublicMethods.Select(pp => pp.ToCompletionItem()));
                }
                else if (word == "Device")
                {
                    completionItems.AddRange(Models.Single(a => a.LinkName == "Device").PublicStaticProperties.Select(pp => pp.ToCompletionItem()));
                    completionItems.AddRange(Models.Single(a => a.LinkName == "Device").PublicProperties.Select(pp => pp.ToCompletionItem()));
                    completionItems.AddRange(Models.Single(a => a.LinkName == "Device").PublicMethods.Select(pp => pp.ToCompletionItem()));
                }
                else if (word == "Utils")
                {
                    completionItems.AddRange(Models.Single(a => a.LinkName == "Utils").PublicStaticProperties.Select(pp => pp.ToCompletionItem()));
                    completionItems.AddRange(Models.Single(a => a.LinkName == "Utils").PublicProperties.Select(pp => pp.ToCompletionItem()));
                    completionItems.AddRange(Models.Single(a => a.LinkName == "Utils").PublicMethods.Select(pp => pp.ToCompletionItem()));
                }
                else if (word == "ServerConnector")
                {
                    completionItems.AddRange(Models.Single(a => a.LinkName == "ServerConnector").PublicStaticProperties.Select(pp => pp.ToCompletionItem()));
                    completionItems.AddRange(Models.Single(a => a.LinkName == "ServerConnector").PublicProperties.Select(pp => pp.ToCompletionItem()));
                    completionItems.AddRange(Models.Single(a => a.LinkName == "ServerConnector").PublicMethods.Select(pp => pp.ToCompletionItem()));
                }
                else if (word == "LuaEngine")
                {
                    completionItems.AddRange(Models.Single(a => a.LinkName == "LuaEngine").PublicStaticProperties.Select(pp => pp.ToCompletionItem()));
                    completionItems.AddRange(Models.Single(a => a.LinkName == "LuaEngine").PublicProperties.Select(pp => pp.ToCompletionItem()));
                    completionItems.AddRange(Models.Single(a => a.LinkName == "LuaEngine").PublicMethods.Select(pp => pp.ToCompletionItem()));
                }
            }
        }


        private string GetWordAtPosition()
        {
            var snapshot = editorSnapshotChangedEventArgs.NewSnapshot;
            var range = editorSnapshotChangedEventArgs.ChangedSnapshotRange;
            // Reads the word containing the character just before the change, which is the text
            // the user typed '.', ':' or '(' after. For 'Device.' the change starts at 6, and
            // offset 5 lies inside 'Device'.
            return snapshot.GetWordText(range.StartOffset - 1);
        }

        private string GetPreviousCharacter()
        {
            var range = editorSnapshotChangedEventArgs.ChangedSnapshotRange;
            // At the document start there is no previous character, so null is returned; the
            // callers' != comparisons then treat it as neither '.' nor ':'.
            if (range.StartOffset <= 0)
                return null;
            var snapshot = editorSnapshotChangedEventArgs.NewSnapshot;
            range = editorSnapshotChangedEventArgs.ChangedSnapshotRange;
            return snapshot.GetSubstring(range.StartOffset - 1, 1);
        }

        private bool IsMemberAccess()
        {
            var snapshot = editorSnapshotChangedEventArgs.NewSnapshot;
            var range = editorSnapshotChangedEventArgs.ChangedSnapshotRange;
            var wordAtPosition = snapshot.GetWordText(range.StartOffset - 1);
            // If the word fills the whole text, nothing can precede it, and the offset computed
            // below would fall before the document start.
            if (editorSnapshotChangedEventArgs.NewSnapshot.Text.Length <= wordAtPosition.Length)
            {
                return false;
            }

            snapshot = editorSnapshotChangedEventArgs.NewSnapshot;
            range = editorSnapshotChangedEventArgs.ChangedSnapshotRange;
            // Looks at the position just before that word. Example: in 'UserInterface.Show(' the
            // change starts at 18, the word is 'Show' (length 4), and offset 18 - 4 - 1 = 13 holds
            // '.'.
            return snapshot.GetWordText(range.StartOffset - wordAtPosition.Length - 1) == ".";
        }

        /// <summary>
        /// Walks backwards from the change, prepending each word-text piece until it reaches an
        /// empty or single-space piece or the document start, so the result is the run of words and
        /// punctuation touching the cursor.
        /// </summary>
        private string GetExpressionAtPosition()
        {
            if (editorSnapshotChangedEventArgs.NewSnapshot.Text.Length <= 1)
                return null;

            string d = string.Empty;
            var snapshot = editorSnapshotChangedEventArgs.NewSnapshot;
            var range = editorSnapshotChangedEventArgs.ChangedSnapshotRange;
            var word = snapshot.GetWordText(range.StartOffset - 1 - d.Length);
            while (!string.IsNullOrEmpty(word) && word != " ")
            {
                range = editorSnapshotChangedEventArgs.ChangedSnapshotRange;
                // Once the collected text is as long as the start offset, it already reaches
                // offset 0, and there is nothing left to prepend.
                if (d.Length == range.StartOffset)
                {
                    break;
                }
                // Trace for 'UserInterface.Show(' with start 18: the pieces 'Show', '.' and
                // 'UserInterface' build d = 'UserInterface.Show', and its length of 18 ends the
                // walk.
                d = d.Insert(0, word);
                snapshot = editorSnapshotChangedEventArgs.NewSnapshot;
                range = editorSnapshotChangedEventArgs.ChangedSnapshotRange;
                word = snapshot.GetWordText(range.StartOffset - 1 - d.Length);
            }
            return d;
        }

        /// <summary>
        /// Returns the text before whichever of '.' or ':' comes first. If there is neither, or
        /// that first separator is at index 0, the whole value is returned. For example, 'A:b.c'
        /// gives 'A', 'Ui.x' gives 'Ui', and '.x' gives '.x'.
        /// </summary>
        private static string GetClassName(string value)
        {
            var colonIndex = value.IndexOf(":", StringComparison.InvariantCulture);
            var dotIndex = value.IndexOf(".", StringComparison.InvariantCulture);

            return colonIndex < 0 ?
                dotIndex > 0 ?
                    value.Substring(0, dotIndex) : value :
                dotIndex < 0 ?
                    colonIndex > 0 ?
                        value.Substring(0, colonIndex) : value :
                    dotIndex > 0 && dotIndex < colonIndex ?
                        value.Substring(0, dotIndex) :
                        colonIndex > 0 && dotIndex > 0 ?
                            value.Substring(0, colonIndex) : value;
        }

        /// <summary>
        /// Filter used by CreateSignatures; it rereads the word before the change for each method
        /// tested.
        /// </summary>
        private bool IsMethodAtPosition(IMethodModel methodModel)
        {
            return methodModel.Name == GetWordAtPosition();
        }
    }
}
