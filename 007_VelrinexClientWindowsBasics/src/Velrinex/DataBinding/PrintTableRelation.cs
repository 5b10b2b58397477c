namespace Velrinex.DataBinding
{
    using evrilix.Reporting.DataProviders;

    /// <summary>List & Label Datensourcen sind relational zueinander aufgebaut. Über diese Klasse wird externen Tabellen die möglichkeit gegeben, Relationen zueinander aufzubauen</summary>
    public class PrintTableRelation : ITableRelation
    {
        /// <summary>
        /// The parent and child table names and column names together describe one link between
        /// report tables; the property setters store values as given, with no check for null or
        /// mismatch.
        /// </summary>
        private string _childColumnName;
        private string _childTableName;
        private string _parentColumnName;
        private string _parentTableName;
        private string _relationName;

        /// <summary>Die Columne in der Kindklasse nach der "gesucht" werden soll</summary>
        public string ChildColumnName
        {
            // Read by List & Label when it resolves which child rows belong to a parent row.
            get => this._childColumnName;
            set
            {
                this._childColumnName = value;
            }
        }

        /// <summary>Der Name der Tabelle vom Kind</summary>
        public string ChildTableName
        {
            get => this._childTableName;
            set
            {
                this._childTableName = value;
            }
        }

        /// <summary>Die Columne in der Mutterklasse, nach der "gesucht" werden soll</summary>
        public string ParentColumnName
        {
            get => this._parentColumnName;
            set
            {
                this._parentColumnName = value;
            }
        }

        /// <summary>Der Name der Tabelle von der Mutter</summary>
        public string ParentTableName
        {
            get => this._parentTableName;
            set
            {
                this._parentTableName = value;
            }
        }

        /// <summary>Der Name der Relation</summary>
        public string RelationName
        {
            // Identifies this relation among the others that List & Label knows about.
            get => this._relationName;
            set
            {
                this._relationName = value;
            }
        }
    }
}
