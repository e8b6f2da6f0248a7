/*
 * Entity shapes the tests map onto tables: Person and Note by property names alone, Tag as a table
 * with no identifier-like property, and Customer through attributes that rename its table and
 * columns.
 */
namespace DataAccess.Tests
{
    public class Person
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int Age { get; set; }
    }

    [DatabaseTable]
    public class Tag
    {
        public string Label { get; set; }
        public int Weight { get; set; }
    }

    [DatabaseTable(TableName = "customer_records")]
    public class Customer
    {
        /// <summary>
        /// Marks Key as the identifier that the database fills, stored in customer_key.
        /// </summary>
        [DatabaseColumn(ColumnName = "customer_key", IsIdentifier = true, IsAutoValue = true)]
        public int Key { get; set; }

        [DatabaseColumn(ColumnName = "full_name")]
        public string FullName { get; set; }

        [DatabaseColumn]
        public int Age { get; set; }
    }

    public class Note
    {
        public long NoteID { get; set; }
        public string Text { get; set; }
    }
}
