/*
 * Describes how one database column maps to one property. GetTableSchemeFromType builds one for
 * each public property. The select, insert, update and delete methods use ColumnName for SQL and
 * parameter names, and AssociatedPropertyName to read or set the value by reflection.
 */
using System.Data;

namespace DataAccess
{
    public class ColumnDefinition
    {
        private string _columnName;
        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }

        /// <summary>
        /// Must name a public property of the mapped type, because the data access methods look it
        /// up with GetProperty.
        /// </summary>
        private string _associatedPropertyName;
        public string AssociatedPropertyName
        {
            get { return _associatedPropertyName; }
            set { _associatedPropertyName = value; }
        }

        private DbType _dbType;

        public DbType DbType
        {
            get { return _dbType; }
            set { _dbType = value; }
        }
        private bool _isAutoValue;

        public bool IsAutoValue
        {
            get { return _isAutoValue; }
            set { _isAutoValue = value; }
        }
        private bool _isIdentifier;

        public bool IsIdentifier
        {
            get { return _isIdentifier; }
            set { _isIdentifier = value; }
        }
        private bool _isNullable;

        public bool IsNullable
        {
            get { return _isNullable; }
            set { _isNullable = value; }
        }

        /// <summary>
        /// Leaves both names null and makes the column nullable, with neither the auto-value nor
        /// the identifier flag set.
        /// </summary>
        public ColumnDefinition()
        {
            this.IsAutoValue = false;
            this.IsIdentifier = false;
            this.IsNullable = true;
        }

        public ColumnDefinition(string columnName, string associatedPropertyName, DbType dbType, bool isAutoValue, bool isIdentifier, bool isNullable)
        {
            this.ColumnName = columnName;
            this.AssociatedPropertyName = associatedPropertyName;
            this.DbType = dbType;
            this.IsAutoValue = isAutoValue;
            this.IsIdentifier = isIdentifier;
            this.IsNullable = isNullable;
        }
    }
}
