using System.Collections.Generic;

namespace DataAccess
{
    public class TableScheme
    {
        private string _tableName;
        /// <summary>
        /// The name of the database table.
        /// </summary>
        public string TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        private List<ColumnDefinition> _columns;
        /// <summary>
        /// The columns of the table, each tied to a property.
        /// </summary>
        public List<ColumnDefinition> Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }
    }
}
