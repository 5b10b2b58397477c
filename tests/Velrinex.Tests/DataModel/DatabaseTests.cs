using System;
using System.Collections.Generic;
using System.Globalization;
using Velrinex.Database;
using Velrinex.Database.ExtensionMethods;
using Velrinex.Definitions.Tables;
using Velrinex.Types;
using Xunit;

namespace Velrinex.Tests.DataModel
{
    public class DatabaseTests
    {
        [Fact]
        public void FieldsAndFilterAreBuiltAndReadBack()
        {
            // ItemAdd on a name that exists adds nothing, so the count stays 2. Add on an existing
            // name throws instead.
            var fields = new cFields();
            fields.ItemAdd("NAME").Value = "Smith";
            fields.Add("ORG|NAME").Value = 7;
            fields.ItemAdd("NAME");

            Assert.Equal(2, fields.Count);
            Assert.Equal("Smith", fields.Item("NAME").ValueString);
            // Assigning Value marks a field changed. A field given its value in the constructor is
            // not.
            Assert.True(fields.Item("NAME").Changed);
            Assert.Equal(7, fields["ORG|NAME"].ValueInt);
            Assert.Null(fields["ORG|NAME"].GetParentField(fields));

            var inner = new cFilter();
            // Between takes two values; the second is read back as ComparisonValue2.
            inner.Comparisons.Add(new cFilterComparison("AGE", eFieldComparison.Between, 18, 65));
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("NAME", eFieldComparison.BeginsWith, "Sm"));
            // A comparison built from a nested filter carries its own conjunction. A plain
            // comparison defaults to AND and has no Filter.
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, inner));

            Assert.Equal(eFieldConjunction.AND, filter.Comparisons[0].Conjunction);
            Assert.Null(filter.Comparisons[0].Filter);
            Assert.Equal(65, filter.Comparisons[1].Filter.Comparisons[0].ComparisonValue2);
        }

        [Fact]
        public void UnknownOrRepeatedFieldNameIsReported()
        {
            var fields = new cFields();
            fields.Add("NAME");

            // Names are matched with their case, so "name" does not find "NAME".
            Assert.Null(fields.Item("name"));
            Assert.False(fields.Exists("name"));
            var ex = Assert.Throws<KeyNotFoundException>(() => fields.Add("NAME"));
            Assert.Equal("Key NAME exists already.", ex.Message);
            Assert.Equal("Key AGE not found", Assert.Throws<KeyNotFoundException>(() => fields["AGE"]).Message);
        }

        [Fact]
        public void DatabaseNullReadsAsDefaultValue()
        {
            // A database null reads as false and 0 rather than throwing.
            var field = new cField("ACTIVE", DBNull.Value);

            Assert.False(field.ValueBool);
            Assert.Equal(0, field.ValueInt);
            Assert.False(field.Changed);
        }

        [Fact]
        public void ActionListFindsActionsByName()
        {
            var actions = new cActions();
            actions.Add("Open", new cAction("Employee", "Open", "Open employee", false, true));

            Assert.Equal("Employee", actions.Item("Open").ObjectName);
            Assert.True(actions.Item("Open").RunOnClient);
            Assert.Null(actions.Item("Delete"));
        }

        [Fact]
        public void DocumentItemNeedsViewAndContentFields()
        {
            var fields = new cFields();
            // A document item needs both the content field and "VIEW"; either one alone is not
            // enough.
            fields.Add(MXeDocuments.FLD_INHALT);
            Assert.False(fields.IsDocumentItem());

            fields.Add("VIEW");
            Assert.True(fields.IsDocumentItem());
        }

        [Fact]
        public void RawInputBecomesDateTimeAndQualifier()
        {
            // The expected date and time texts follow the German culture set here.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");

            // "010224" is read as day, month and two-digit year: 01.02.2024.
            Assert.Equal("01.02.2024", cDefaultMethods.ConvertTextToFieldValue("010224", eFieldType.Date, eControlType.Date));
            Assert.Equal("09:30", cDefaultMethods.ConvertTextToFieldValue("930", eFieldType.Text, eControlType.Time));
            Assert.Equal("07:00", cDefaultMethods.ConvertTextToFieldValue("7", eFieldType.Date, eControlType.Time));
            // "1.2:15" means one day and 2 hours 15 minutes. A time field shows it as 24 + 2 = 26
            // hours: "26:15".
            Assert.Equal("26:15", cDefaultMethods.ConvertTextToFieldValue("1.2:15", eFieldType.Time, eControlType.Time));
            Assert.Equal("42", cDefaultMethods.ConvertTextToFieldValue("42", eFieldType.Integer, eControlType.Number));
            // The qualifier drops spaces and the dot: " First Name. " gives "FirstName".
            Assert.Equal("FirstName", cDefaultMethods.GetQualifierFromText(" First Name. "));
        }

        [Fact]
        public void TextThatIsNoArithmeticIsRefused()
        {
            // The refusal is a plain Exception with a German message, so the check depends on that
            // exact text.
            var ex = Assert.Throws<Exception>(() => cDefaultMethods.SolveExpressionDouble("2,5*x"));
            Assert.Equal("Ungültiger Ausdruck", ex.Message);
            // Text that is not a number gives an empty value for a Double field instead of an
            // exception.
            Assert.Equal(string.Empty, cDefaultMethods.ConvertTextToFieldValue("abc", eFieldType.Double, eControlType.Number));
        }
    }
}
