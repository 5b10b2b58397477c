namespace Velrinex.Client.Common.MainMenu
{
    using System;

    /// <summary>
    /// Ordering uses only TableName, while equality uses TableName and Caption, so two items can
    /// sort as equal yet not be Equal.
    /// </summary>
    public class MainMenuItem
        : IComparable<MainMenuItem>
    {
        /// <summary>
        /// Gets or Sets the Caption of the Item
        /// </summary>
        public string Caption { get { return this.caption; } set { this.caption = value; } }

        /// <summary>
        /// Backing Field for property <see cref="Caption"/>
        /// </summary>
        private string caption;

        public string TableName { get { return this.tableName; } set { this.tableName = value; } }
        /// <summary>
        /// backing field for property <see cref="TableName"/>
        /// </summary>
        private string tableName;

        public int Tag { get { return this.tag; } set { this.tag = value; } }

        /// <summary>
        /// backing field for property <see cref="Tag"/>
        /// </summary>
        private int tag;

        public MainMenuItem()
        { }

        public MainMenuItem( string caption, string tableName )
        {
            this.Caption = caption;
            this.TableName = tableName;
        }

        /// <summary>
        /// Two instances are euqal if they haveb the same tablename and caption
        /// </summary>
        /// <param name="other">the instance to be compared</param>
        /// <returns>true if the tablenames and captions are equal</returns>
        private bool Equals( MainMenuItem other )
        { return string.Equals( this.TableName, other.TableName ) && string.Equals( this.caption, other.caption ); }

        /// <summary>
        /// Ordinal comparison, so case matters and the order does not follow culture rules. other
        /// must not be null.
        /// </summary>
        public int CompareTo( MainMenuItem other )
        { return string.Compare( this.TableName, other.TableName, StringComparison.Ordinal ); }

        public override bool Equals( object obj )
        {
            if( obj is null )
            { return false; }

            if( ReferenceEquals( this, obj ) )
            { return true; }

            // Exact type match is required, so an instance of a subclass never equals a base
            // instance with the same values.
            if( obj.GetType() != this.GetType() )
            { return false; }

            return this.Equals( ( MainMenuItem )obj );
        }

        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares, so equal items hash alike; a null
            // field counts as 0.
            return ( ( this.TableName != null ? this.TableName.GetHashCode() : 0 ) * 397 ) ^ ( this.caption != null ? this.caption.GetHashCode() : 0 );
        }
    }
}
