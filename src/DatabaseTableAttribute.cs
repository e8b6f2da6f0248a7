/*
 * Names the table a class maps to. When TableName is null or empty, GetTableSchemeFromType uses
 * the class name instead.
 */
using System;

namespace DataAccess
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class DatabaseTableAttribute : Attribute
    {
        private string _tableName;
        public string TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public DatabaseTableAttribute()
        {
        }
    }
}
