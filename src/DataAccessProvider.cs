using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Data.SqlServerCe;
using System.Dynamic;
using MySql.Data.MySqlClient;
using DataAccess.Helper;

namespace DataAccess
{
    /// <summary>
    /// Creates provider-specific connections, commands and parameters for one DatabaseType, and
    /// maps classes to tables by reflection for select, insert, update and delete.
    /// </summary>
    public class DataAccessProvider
    {
        private DatabaseType _database;

        /// <summary>
        /// Represents the database type the object is working with.
        /// </summary>
        public DatabaseType Database
        {
            get { return _database; }
            private set { _database = value; }
        }

        private string _connectionString;

        /// <summary>
        /// The connection string associated with the database.
        /// </summary>
        public string ConnectionString
        {
            get { return _connectionString; }
            private set { _connectionString = value; }
        }

        /// <summary>
        /// Initializes an instance of the DataAccessProvider class and tests the initial connection string.
        /// </summary>
        /// <param name="connectionString">The connection string to use for database access.</param>
        /// <param name="databaseType">The database provider to use if it swapping between many providers.</param>
        public DataAccessProvider(string connectionString, DatabaseType databaseType)
        {
            this.Database = databaseType;
            this.ConnectionString = connectionString;

            // Use a using block to ensure we open and close the connection correctly
            using (IDbConnection conn = CreateConnection()) {
                conn.Open();
                conn.Close();
            }
        }

        /// <summary>
        /// Creates a connection based off of the current DatabaseObject settings.
        /// </summary>
        /// <returns>An IDbConnection for the current Database type.</returns>
        public IDbConnection CreateConnection()
        {
            return CreateConnection(this.ConnectionString, this.Database);
        }

        /// <summary>
        /// Creates an IDbConnection for the DataAccessProvider's Database type.
        /// </summary>
        /// <param name="connectionString">The connection string to use when opening the connection.</param>
        public IDbConnection CreateConnection(string connectionString)
        {
            return CreateConnection(connectionString, Database);
        }

        /// <summary>
        /// Creates an IDbConnection for the specified type of database.
        /// </summary>
        /// <param name="connectionString">The connection string to use when opening the connection.</param>
        /// <param name="database">The database type to use.</param>
        /// <returns>An IDbConnection for the type of database specified.</returns>
        public IDbConnection CreateConnection(string connectionString, DatabaseType database)
        {
            IDbConnection conn;
            switch (database) {
                case DatabaseType.MSSql:
                    conn = new SqlConnection();
                    break;
                case DatabaseType.MySql:
                    conn = new MySqlConnection();
                    break;
                case DatabaseType.Oracle:
                    conn = new OracleConnection();
                    break;
                case DatabaseType.SqlCompact:
                    conn = new SqlCeConnection();
                    break;
                default:
                    conn = new SqlConnection();
                    break;
            }

            conn.ConnectionString = connectionString;
            return conn;
        }

        /// <summary>
        /// Creates an IDbCommand for the current Database type without a command text or connection value.
        /// </summary>
        /// <returns>An IDbCommand for the current Database type.</returns>
        public IDbCommand CreateCommand()
        {
            return CreateCommand("", null);
        }

        /// <summary>
        /// Create an IDbCommand for the current Database type using the specified database connection.
        /// </summary>
        /// <param name="connection">The database connection to use for the returned command.</param>
        /// <returns>An IDbCommand for the current Database type.</returns>
        public IDbCommand CreateCommand(IDbConnection connection)
        {
            return CreateCommand("", connection);
        }

        /// <summary>
        /// Create an IDbCommand for the current Database type using the specified database connection and command text.
        /// </summary>
        /// <param name="commandText">The SQL string query to execute.</param>
        /// <param name="connection">The database connection to execute the command against.</param>
        /// <returns>An IDbCommand for the Database type specified.</returns>
        public IDbCommand CreateCommand(string commandText, IDbConnection connection)
        {
            IDbCommand command;

            DatabaseType database;

            // If the connection is not null, get it's database type.
            if (connection != null) {
                database = GetDatabaseType(connection);
            } else { // Otherwise the default to this DataAccessProvider object's database setting.
                database = this.Database;
            }

            switch (database) {
                case DatabaseType.MSSql:
                    command = new SqlCommand(commandText, (SqlConnection)connection);
                    break;
                case DatabaseType.MySql:
                    command = new MySqlCommand(commandText, (MySqlConnection)connection);
                    break;
                case DatabaseType.Oracle:
                    command = new OracleCommand(commandText, (OracleConnection)connection);
                    break;
                case DatabaseType.SqlCompact:
                    command = new SqlCeCommand(commandText, (SqlCeConnection)connection);
                    break;
                default:
                    command = new SqlCommand(commandText, (SqlConnection)connection);
                    break;
            }
            return command;
        }

        /// <summary>
        /// Creates a parameter for the current Database type with default settings.
        /// </summary>
        /// <returns>An IDbParameter that specifies the data source.</returns>
        public IDataParameter CreateParameter()
        {
            // Empty name, DbType.String, and a null value that becomes DBNull.Value.
            return CreateParameter("", DbType.String, null, this.Database);
        }

        /// <summary>
        /// Creates a parameter for the current Database type with specified settings.
        /// </summary>
        /// <param name="parameterName">The name of the parameter.</param>
        /// <param name="dbType">The DbType of value to store.</param>
        /// <param name="value">The value to store.</param>
        public IDataParameter CreateParameter(string parameterName, DbType dbType, object value)
        {
            return CreateParameter(parameterName, dbType, value, this.Database);
        }

        /// <summary>
        /// Creates a parameter for the specified database type with specified settings.
        /// </summary>
        /// <param name="parameterName">The name of the parameter.</param>
        /// <param name="dbType">The DbType of value to store.</param>
        /// <param name="value">The value to store.</param>
        /// <param name="database">The database type.</param>
        public IDataParameter CreateParameter(string parameterName, DbType dbType, object value, DatabaseType database)
        {
            IDataParameter parameter = null;
            // ADO.NET providers treat a null Value as no value supplied, so null is turned into
            // DBNull.Value to send SQL NULL.
            value = value ?? DBNull.Value;
            switch (database) {
                case DatabaseType.MSSql:
                    parameter = new SqlParameter { ParameterName = parameterName, DbType = dbType, Value = value };
                    break;
                case DatabaseType.MySql:
                    parameter = new MySqlParameter { ParameterName = parameterName, DbType = dbType, Value = value };
                    break;
                case DatabaseType.Oracle:
                    parameter = new OracleParameter { ParameterName = parameterName, DbType = dbType, Value = value };
                    break;
                case DatabaseType.SqlCompact:
                    parameter = new SqlCeParameter { ParameterName = parameterName, DbType = dbType, Value = value };
                    break;
                // Unknown returns null, unlike unlisted values, which fall back to SqlParameter.
                case DatabaseType.Unknown:
                    break;
                default:
                    parameter = new SqlParameter { ParameterName = parameterName, DbType = dbType, Value = value };
                    break;
            }

            return parameter;
        }

        /// <summary>
        /// Executes the specified SQL query on the database as a data reader.
        /// </summary>
        public IDataReader ExecuteReader(string query)
        {
            return ExecuteReader(query, new List<IDataParameter>());
        }

        /// <summary>
        /// Executes the specified SQL query on the database as a data reader.
        /// </summary>
        public IDataReader ExecuteReader(string query, List<IDataParameter> parameters)
        {
            // The connection is left open and handed to the reader.
            // CommandBehavior.CloseConnection closes it when the reader is closed, so callers must
            // close or dispose the reader.
            IDbConnection conn = this.CreateConnection();
            conn.Open();
            try {
                IDbCommand cmd = this.CreateCommand(query, conn);
                foreach (IDataParameter parameter in parameters) {
                    cmd.Parameters.Add(parameter);
                }
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            } catch {
                // Only reached when no reader exists to own the connection; it is closed here,
                // then the exception is rethrown.
                conn.Close();
                throw;
            }
        }

        /// <summary>
        /// Executes a non-query such as an update, insert, or delete.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <returns>The number of rows affected by the query.</returns>
        public int ExecuteNonQuery(string query)
        {
            return ExecuteNonQuery(query, new List<IDataParameter>());
        }

        /// <summary>
        /// Executes a non-query such as an update, insert, or delete.
        /// </summary>
        /// <param name="query">The query to execute.</param>
        /// <param name="parameters">The parameters to provide in the query.</param>
        /// <returns>The number of rows affected by the query.</returns>
        public int ExecuteNonQuery(string query, List<IDataParameter> parameters)
        {
            // The connection is disposed whether the command returns or throws.
            using (IDbConnection conn = this.CreateConnection()) {
                conn.Open();
                IDbCommand cmd = this.CreateCommand(query, conn);
                foreach (IDataParameter parameter in parameters) {
                    cmd.Parameters.Add(parameter);
                }
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads every row of the table into ExpandoObjects keyed by column name. tableName is
        /// placed into the SQL text as given. DBNull values are kept as DBNull.Value, not turned
        /// into null.
        /// </summary>
        public List<object> SelectAll(string tableName)
        {
            List<object> returnList = new List<object>();
            using (IDataReader reader = ExecuteReader("Select * From " + tableName)) {
                while (reader.Read()) {
                    dynamic instance = new ExpandoObject();
                    for (int i = 0; i < reader.FieldCount; i++) {
                        // Two result columns with the same name make Add throw ArgumentException.
                        var name = reader.GetName(i);
                        ((IDictionary<String, Object>)instance).Add(name, reader[name]);
                    }

                    returnList.Add(instance);
                }
            }

            return returnList;
        }

    #region SELECT T<>
        public List<T> SelectAll<T>() where T : new()
        {
            return this.SelectAll<T>("");
        }

        /// <summary>
        /// whereClause is appended verbatim after the table name, so it must carry its own "where".
        /// For example, "where Age &gt; 30" on an unattributed Person gives "Select * From Person
        /// where Age &gt; 30". An empty string selects every row.
        /// </summary>
        public List<T> SelectAll<T>(string whereClause) where T : new()
        {
            List<T> resultList = new List<T>();
            Type type = typeof(T);

            TableScheme table = this.GetTableSchemeFromType(type);

            string query = "Select * From " + table.TableName + " " + whereClause;
            IDataReader reader = this.ExecuteReader(query);

            try {
                resultList = this.ParseDataReaderToEntityList<T>(reader, table);
            } finally {
                // Closing the reader also closes its connection, because ExecuteReader used
                // CommandBehavior.CloseConnection.
                reader.Close();
            }

            return resultList;
        }

        /// <summary>
        /// selectQuery runs as given. The table scheme is used only for mapping, so the query must
        /// return a column for every mapped property.
        /// </summary>
        public List<T> SelectAll<T>(string selectQuery, List<IDataParameter> parameters) where T : new()
        {
            List<T> resultList = new List<T>();

            TableScheme table = this.GetTableSchemeFromType(typeof(T));

            IDataReader reader = this.ExecuteReader(selectQuery, parameters);

            try {
                resultList = this.ParseDataReaderToEntityList<T>(reader, table);
            } finally {
                reader.Close();
            }

            return resultList;
        }
    #endregion

    #region SELECT DYNAMIC
        /// <summary>
        /// Filtering and ordering happen in memory after the whole table has been read.
        /// </summary>
        public List<object> Select(string tableName, Func<object, bool> predicate)
        {
            return SelectAll(tableName).Where(predicate).ToList();
        }


        public List<object> Select(string tableName, Func<object, bool> predicate, Func<object, object> orderBy)
        {
            return SelectAll(tableName).Where(predicate).OrderBy(orderBy).ToList();
        }

        /// <summary>
        /// Unspecified and any unlisted value sort ascending.
        /// </summary>
        public List<object> Select(string tableName, Func<object, bool> predicate, Func<object, object> orderBy, SortOrder orderType)
        {
            switch (orderType) {
                case SortOrder.Unspecified:
                case SortOrder.Ascending:
                    return SelectAll(tableName).Where(predicate).OrderBy(orderBy).ToList();
                case SortOrder.Descending:
                    return SelectAll(tableName).Where(predicate).OrderByDescending(orderBy).ToList();
                default:
                    return SelectAll(tableName).Where(predicate).OrderBy(orderBy).ToList();
            }
        }
    #endregion

    #region SELECT T<>
        /// <summary>
        /// The whole table is read through SelectAll&lt;T&gt;() before the predicate runs.
        /// </summary>
        public List<T> Select<T>(Func<T, bool> predicate) where T : new()
        {
            return this.SelectAll<T>().Where(predicate).ToList();
        }

        public List<T> Select<T>(Func<T, bool> predicate, Func<T, object> orderBy) where T : new()
        {
            return this.SelectAll<T>().Where(predicate).OrderBy(orderBy).ToList();
        }

        public List<T> Select<T>(Func<T, bool> predicate, Func<T, object> orderBy, SortOrder orderType) where T : new()
        {
            switch (orderType) {
                case SortOrder.Unspecified:
                case SortOrder.Ascending:
                    return this.SelectAll<T>().Where(predicate).OrderBy(orderBy).ToList();
                case SortOrder.Descending:
                    return this.SelectAll<T>().Where(predicate).OrderByDescending(orderBy).ToList();
                default:
                    return this.SelectAll<T>().Where(predicate).OrderBy(orderBy).ToList();
            }
        }
    #endregion

    #region INSERT
        public int Insert<T>(T databaseObject) where T : new()
        {
            int rows = 0;

            Type type = typeof(T);

            List<IDataParameter> parameters = new List<IDataParameter>();

            TableScheme table = GetTableSchemeFromType(type);

            StringBuilder insertStatement = new StringBuilder("Insert Into " + table.TableName);
            StringBuilder valuesPart = new StringBuilder();

            insertStatement.Append(" (");
            valuesPart.Append("values (");

            int i = 0;
            foreach (ColumnDefinition column in table.Columns) {
                i++;
                if (!column.IsAutoValue) {
                    valuesPart.Append("@" + column.ColumnName);
                    // The comma is omitted only after the last column in the list. If that column
                    // is auto-valued, a comma is left behind and stripped below.
                    valuesPart.Append(i == table.Columns.Count ? "" : ",");

                    insertStatement.Append(column.ColumnName ?? "");
                    insertStatement.Append(i == table.Columns.Count ? "" : ",");

                    parameters.Add(this.CreateParameter("@" + column.ColumnName, column.DbType, type.GetProperty(column.AssociatedPropertyName).GetValue(databaseObject, null)));
                }
            }

            // Strip a trailing comma left when the last column is skipped.
            if (valuesPart[valuesPart.Length - 1] == ',') valuesPart.Length--;
            if (insertStatement[insertStatement.Length - 1] == ',') insertStatement.Length--;

            valuesPart.Append(")");
            insertStatement.Append(") ");

            insertStatement.Append(valuesPart);

            rows = ExecuteNonQuery(insertStatement.ToString(), parameters);

            return rows;
        }

        /// <summary>
        /// Uses the runtime type, so any object's public properties become columns, and tableName
        /// replaces the mapped table name. The ID rule was already applied against the type's own
        /// name, so "OrdersID" counts as an identifier only on a type named Orders.
        /// </summary>
        public int Insert(string tableName, object databaseObject)
        {
            int rows = 0;

            Type type = databaseObject.GetType();

            List<IDataParameter> parameters = new List<IDataParameter>();

            TableScheme table = GetTableSchemeFromType(type);
            table.TableName = tableName;

            StringBuilder insertStatement = new StringBuilder("Insert Into " + table.TableName);
            StringBuilder valuesPart = new StringBuilder();

            insertStatement.Append(" (");
            valuesPart.Append("values (");

            int i = 0;
            foreach (ColumnDefinition column in table.Columns) {
                i++;
                if (!column.IsAutoValue) {
                    valuesPart.Append("@" + column.ColumnName);
                    valuesPart.Append(i == table.Columns.Count ? "" : ",");

                    insertStatement.Append(column.ColumnName ?? "");
                    insertStatement.Append(i == table.Columns.Count ? "" : ",");

                    parameters.Add(this.CreateParameter("@" + column.ColumnName, column.DbType, type.GetProperty(column.AssociatedPropertyName).GetValue(databaseObject, null)));
                }
            }

            // Strip a trailing comma left when the last column is skipped.
            if (valuesPart[valuesPart.Length - 1] == ',') valuesPart.Length--;
            if (insertStatement[insertStatement.Length - 1] == ',') insertStatement.Length--;

            valuesPart.Append(")");
            insertStatement.Append(") ");

            insertStatement.Append(valuesPart);

            rows = ExecuteNonQuery(insertStatement.ToString(), parameters);

            return rows;
        }
    #endregion

    #region UPDATE
        public int Update<T>(T databaseObject) where T : new()
        {
            int rows = 0;

            Type type = typeof(T);

            TableScheme table = GetTableSchemeFromType(type);

            List<IDataParameter> parameters = new List<IDataParameter>();

            StringBuilder updateStatement = new StringBuilder("Update " + table.TableName + " Set ");
            StringBuilder whereConditions = new StringBuilder(" where ");
            bool containsWhereIdentifier = false;
            foreach (ColumnDefinition column in table.Columns) {
                if (column.IsIdentifier) {
                    whereConditions.Append(column.ColumnName);
                    whereConditions.Append(" = @");
                    whereConditions.Append(column.ColumnName);
                    whereConditions.Append(" and ");
                    parameters.Add(this.CreateParameter("@" + column.ColumnName, column.DbType, type.GetProperty(column.AssociatedPropertyName).GetValue(databaseObject, null)));
                    containsWhereIdentifier = true;
                } else if (!column.IsAutoValue) {
                    updateStatement.Append(column.ColumnName);
                    updateStatement.Append(" = @");
                    updateStatement.Append(column.ColumnName);
                    updateStatement.Append(",");

                    parameters.Add(this.CreateParameter("@" + column.ColumnName, column.DbType, type.GetProperty(column.AssociatedPropertyName).GetValue(databaseObject, null)));
                }
            }

            // Strip out any trailing commas / and's.
            updateStatement.Append("|end");
            // StringBuilder has no EndsWith. Appending a marker lets Replace remove only the final
            // separator, since ",|end" can occur only at the end.
            updateStatement.Replace(",|end", "");
            whereConditions.Append("|end");
            whereConditions.Replace(" and |end", "");

            // With no identifier column nothing is executed and 0 is returned, so an update never
            // runs without a WHERE clause.
            if (containsWhereIdentifier) {
                updateStatement.Append(whereConditions.ToString());
                rows = ExecuteNonQuery(updateStatement.ToString(), parameters);
            }

            return rows;
        }

        /// <summary>
        /// Reads the whole table, applies updatePredicate to each matching row in memory, then
        /// writes each row with a separate Update call on its own connection. Returns the sum of
        /// rows affected.
        /// </summary>
        public int Update<T>(Func<T, bool> selectionPredicate, Action<T> updatePredicate) where T : new()
        {
            int rows = 0;
            foreach (T row in this.Select<T>(selectionPredicate)) {
                updatePredicate.Invoke(row);
                rows += this.Update<T>(row);
            }
            return rows;
        }
    #endregion

    #region DELETE
        public int Delete<T>(T databaseObject) where T : new()
        {
            int rows = 0;

            Type type = typeof(T);
            TableScheme table = GetTableSchemeFromType(type);
            List<IDataParameter> parameters = new List<IDataParameter>();

            bool deleteStatementHasContent = false;
            // Only the first identifier is used, even when several are marked, unlike Update,
            // which matches on all of them.
            bool hasID = table.Columns.Where(x => x.IsIdentifier).Count() > 0;

            StringBuilder deleteStatement = new StringBuilder("Delete From " + table.TableName + " Where ");

            if (hasID) {
                ColumnDefinition idColumn = table.Columns.Where(x => x.IsIdentifier).First();
                deleteStatement.Append(idColumn.ColumnName + "= @" + idColumn.ColumnName);

                parameters.Add(this.CreateParameter("@" + idColumn.ColumnName, idColumn.DbType, type.GetProperty(idColumn.AssociatedPropertyName).GetValue(databaseObject, null)));

                deleteStatementHasContent = true;
            } else {
                // Without an identifier, every column is matched. Example: Name, Age gives "Delete
                // From Person Where Name= @Name And Age= @Age".
                foreach (ColumnDefinition column in table.Columns) {
                    deleteStatement.Append(column.ColumnName + "= @" + column.ColumnName + " And ");

                    // A null property value is sent as NULL, and "= NULL" matches no row under
                    // standard SQL comparison.
                    parameters.Add(this.CreateParameter("@" + column.ColumnName, column.DbType, type.GetProperty(column.AssociatedPropertyName).GetValue(databaseObject, null)));

                    deleteStatementHasContent = true;
                }

                deleteStatement.Append("_END_");

                deleteStatement = deleteStatement.Replace(" And _END_", "");
            }

            // Stays false only when the type maps no columns, in which case nothing is executed.
            if (deleteStatementHasContent) {
                rows = ExecuteNonQuery(deleteStatement.ToString(), parameters);
            }

            return rows;
        }

        /// <summary>
        /// Reads the whole table, then deletes matching rows one at a time, each through its own
        /// statement.
        /// </summary>
        public int Delete<T>(Func<T, bool> predicate) where T : new()
        {
            int rows = 0;
            foreach (T row in this.Select<T>(predicate)) {
                rows += this.Delete<T>(row);
            }
            return rows;
        }
    #endregion

        /// <summary>
        /// Returns the corresponding DatabaseType used to create an IDbConnection.
        /// </summary>
        /// <param name="connection">The connection to find the corresponding DatabaseType for.</param>
        /// <returns>The corresponding database type for the connection type.</returns>
        private DatabaseType GetDatabaseType(IDbConnection connection)
        {
            DatabaseType type = DatabaseType.Unknown;

            if (connection is SqlConnection) {
                type = DatabaseType.MSSql;
            } else if (connection is MySqlConnection) {
                type = DatabaseType.MySql;
            } else if (connection is OracleConnection) {
                type = DatabaseType.Oracle;
            } else if (connection is SqlCeConnection) {
                type = DatabaseType.SqlCompact;
            }

            return type;
        }

        /// <summary>
        /// Returns a TableScheme object by reading the input type. Reads reflectively to 
        /// determine the attributes of the type.
        /// </summary>
        /// <param name="type">The type to inspect.</param>
        /// <returns>TableScheme object for the table definition of the type.</returns>
        private TableScheme GetTableSchemeFromType(Type type)
        {
            TableScheme returnScheme = new TableScheme();

            string tableName;

            List<ColumnDefinition> columns = new List<ColumnDefinition>();

            object[] attributeArr = type.GetCustomAttributes(typeof(DatabaseTableAttribute), false);
            if (attributeArr.Length > 0) {
                DatabaseTableAttribute tableAttribute = attributeArr[0] as DatabaseTableAttribute;
                // A null or empty TableName falls back to the class name.
                tableName = string.IsNullOrEmpty(tableAttribute.TableName) ? type.Name : tableAttribute.TableName;

                foreach (var property in type.GetProperties()) {
                    object[] attrArray = property.GetCustomAttributes(typeof(DatabaseColumnAttribute), false);
                    if (attrArray.Length > 0) {
                        var columnAttribute = attrArray[0] as DatabaseColumnAttribute;

                        // A null or empty ColumnName falls back to the property name.
                        string columnName = string.IsNullOrEmpty(columnAttribute.ColumnName) ? property.Name : columnAttribute.ColumnName;

                        DbType propertyDbType = DbTypeConverter.ConvertFromSystemType(property.PropertyType);

                        bool isAutoValue = columnAttribute.IsAutoValue;

                        bool isIdentifier = columnAttribute.IsIdentifier;

                        bool isNullable = columnAttribute.IsNullable;

                        columns.Add(new ColumnDefinition(columnName, property.Name, propertyDbType, isAutoValue, isIdentifier, isNullable));
                    } else {

                        // The comparison uses the attribute's table name. For example, TableName
                        // "Orders" makes "OrdersId" an identifier but not "OrderId".
                        bool containsIdentifierValue = property.Name.ToUpper() == "ID" || property.Name.ToUpper() == tableName.ToUpper() + "ID";

                        columns.Add(new ColumnDefinition(property.Name, property.Name, DbTypeConverter.ConvertFromSystemType(property.PropertyType), containsIdentifierValue, containsIdentifierValue, true));
                    }
                }
            } else {
                tableName = type.Name;

                foreach (var property in type.GetProperties()) {
                    bool containsIdentifierValue = property.Name.ToUpper() == "ID" || property.Name.ToUpper() == tableName.ToUpper() + "ID";

                    columns.Add(new ColumnDefinition(property.Name, property.Name, DbTypeConverter.ConvertFromSystemType(property.PropertyType), containsIdentifierValue, containsIdentifierValue, true));
                }
            }

            returnScheme.TableName = tableName;
            returnScheme.Columns = columns;

            return returnScheme;
        }

        /// <summary>
        /// Converts a DataReader object into a list of instances of the type specified by the T generic type.
        /// </summary>
        /// <typeparam name="T">The type of object to convert the data to.</typeparam>
        /// <param name="reader">The reader to read data from.</param>
        /// <param name="dbTable">The table scheme from the database.</param>
        /// <returns>A list of the generic type specified.</returns>
        private List<T> ParseDataReaderToEntityList<T>(IDataReader reader, TableScheme dbTable) where T : new()
        {
            Type type = typeof(T);
            List<T> returnList = new List<T>();
            while (reader.Read()) {
                T instance = new T();
                foreach (ColumnDefinition column in dbTable.Columns) {
                    object value = reader[column.ColumnName];
                    type.GetProperty(column.AssociatedPropertyName).SetValue(instance, value == DBNull.Value ? null : value, null);
                }
                returnList.Add(instance);
            }
            return returnList;
        }
    }
}
