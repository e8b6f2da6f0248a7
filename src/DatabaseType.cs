namespace DataAccess
{
    /// <summary>
    /// The kinds of database a DataAccessProvider can work with.
    /// </summary>
    public enum DatabaseType
    {
        MSSql,
        MySql,
        Oracle,
        SqlCompact,
        Unknown
    }
}
