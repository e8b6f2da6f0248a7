using System;

namespace DataAccess
{
    /// <summary>
    /// Read only on classes marked with DatabaseTableAttribute; elsewhere it has no effect. A null
    /// or empty ColumnName maps to the property name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public sealed class DatabaseColumnAttribute : Attribute
    {
        private string _columnName;
        /// <summary>
        /// The name of the corresponding database column this property is associated to.
        /// </summary>
        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }

        private bool _isIdentifier;
        /// <summary>
        /// Specifies if this property is an identifier, such as a primary key
        /// </summary>
        public bool IsIdentifier
        {
            get { return _isIdentifier; }
            set { _isIdentifier = value; }
        }

        /// <summary>
        /// Defaults to false here, while properties without this attribute are mapped as nullable.
        /// </summary>
        private bool _isNullable;
        /// <summary>
        /// Specifies if this property can be null or empty.
        /// </summary>
        public bool IsNullable
        {
            get { return _isNullable; }
            set { _isNullable = value; }
        }

        /// <summary>
        /// Auto-valued columns are left out of INSERT and out of UPDATE's SET list.
        /// </summary>
        private bool _isAutoValue;
        /// <summary>
        /// Specifies if this property represents an auto-generated number, such as an identity column.
        /// </summary>
        public bool IsAutoValue
        {
            get { return _isAutoValue; }
            set { _isAutoValue = value; }
        }

        public DatabaseColumnAttribute()
            : base()
        {
            // Do nothing special
        }
    }
}
