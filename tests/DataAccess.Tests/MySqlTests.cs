/*
 * Integration tests against a live MySQL server, reached through the DATAACCESS_MYSQL environment
 * variable or a local default. Each test drops and recreates its tables through Table, so the
 * tests share one database and the assembly attribute turns off parallel runs to keep one test
 * from dropping another's tables. People seeds three rows whose Auto_Increment IDs are 1, 2 and 3,
 * and Names turns typed results into one comparable string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataAccess.Tests
{
    public class MySqlTests
    {
        private static readonly string ConnectionString = Environment.GetEnvironmentVariable("DATAACCESS_MYSQL")
            ?? "Server=127.0.0.1;Database=dataaccess_test;Uid=dataaccess;Pwd=dataaccess;";

        /// <summary>
        /// The name and column list are pasted into the SQL text; afterwards the table is empty, so
        /// Auto_Increment numbering restarts at 1.
        /// </summary>
        private static DataAccessProvider Table(string name, string columns)
        {
            DataAccessProvider db = new DataAccessProvider(ConnectionString, DatabaseType.MySql);
            db.ExecuteNonQuery("Drop Table If Exists " + name);
            db.ExecuteNonQuery("Create Table " + name + " (" + columns + ")");
            return db;
        }

        private static DataAccessProvider People()
        {
            DataAccessProvider db = Table("Person", "ID Int Auto_Increment Primary Key, Name Varchar(20), Age Int");
            db.Insert(new Person { Name = "Ann", Age = 30 });
            db.Insert(new Person { Name = "Bob", Age = 25 });
            db.Insert(new Person { Name = "Cid", Age = 40 });
            return db;
        }

        /// <summary>
        /// Sorting by ID makes the result independent of the order rows are returned; fields are
        /// joined without separators, so ID 1, Ann, 30 gives "1Ann30".
        /// </summary>
        private static string Names(IEnumerable<Person> people)
        {
            return string.Join(",", people.OrderBy(p => p.ID).Select(p => p.ID + p.Name + p.Age));
        }

        [Fact]
        public void ConstructorChecksTheConnection()
        {
            Assert.Equal(DatabaseType.MySql, new DataAccessProvider(ConnectionString, DatabaseType.MySql).Database);
            // The wrong password must fail inside the constructor, so the test expects
            // construction to reach the server.
            Assert.Throws<MySqlException>(() => new DataAccessProvider(ConnectionString.Replace("Pwd=dataaccess", "Pwd=wrong"), DatabaseType.MySql));
        }

        [Fact]
        public void RawSqlRunsWithParameters()
        {
            DataAccessProvider db = Table("Item", "Name Varchar(20), Qty Int");
            // One statement inserts two rows, so the returned count is 2.
            int rows = db.ExecuteNonQuery("Insert Into Item (Name, Qty) Values (@a, 1), (@b, 2)", new List<IDataParameter> {
                db.CreateParameter("@a", DbType.String, "nut"), db.CreateParameter("@b", DbType.String, "bolt") });
            Assert.Equal(2, rows);

            using (IDataReader reader = db.ExecuteReader("Select Name From Item Where Qty > @q", new List<IDataParameter> { db.CreateParameter("@q", DbType.Int32, 1) })) {
                Assert.True(reader.Read());
                Assert.Equal("bolt", reader.GetString(0));
                Assert.False(reader.Read());
            }
        }

        [Fact]
        public void DynamicRowsAreFilteredAndOrdered()
        {
            DataAccessProvider db = People();
            Assert.Equal(3, db.SelectAll("Person").Count);
            // Ages 30 and 40 pass the filter and descending order puts 40 first.
            List<object> rows = db.Select("Person", r => ((dynamic)r).Age > 26, r => ((dynamic)r).Age, SortOrder.Descending);
            Assert.Equal(new[] { "Cid", "Ann" }, rows.Select(r => (string)((dynamic)r).Name));
        }

        [Fact]
        public void TypedSelects()
        {
            DataAccessProvider db = People();
            Assert.Equal("1Ann30,2Bob25,3Cid40", Names(db.SelectAll<Person>()));
            // A bare Where clause is accepted as well as a full statement with parameters, as the
            // next line shows.
            Assert.Equal("1Ann30,3Cid40", Names(db.SelectAll<Person>("Where Age > 28")));
            Assert.Equal("2Bob25", Names(db.SelectAll<Person>("Select * From Person Where Name = @n", new List<IDataParameter> { db.CreateParameter("@n", DbType.String, "Bob") })));
            // Ages 30 and 25 are under 35; descending age lists Ann before Bob.
            Assert.Equal(new[] { "Ann", "Bob" }, db.Select<Person>(p => p.Age < 35, p => p.Age, SortOrder.Descending).Select(p => p.Name));

            // Null columns are expected to leave the properties at their defaults: ID 4, a null
            // name and age 0 join to "40".
            db.ExecuteNonQuery("Insert Into Person (Name, Age) Values (Null, Null)");
            Assert.Equal("1Ann30,2Bob25,3Cid40,40", Names(db.SelectAll<Person>()));
        }

        [Fact]
        public void InsertLeavesTheIdentifierToTheDatabase()
        {
            DataAccessProvider db = People();
            // The anonymous object has no ID, so the database assigns 4 after the three seeded
            // rows.
            Assert.Equal(1, db.Insert("Person", new { Name = "Dan", Age = 50 }));
            Assert.Equal("1Ann30,2Bob25,3Cid40,4Dan50", Names(db.SelectAll<Person>()));
        }

        [Fact]
        public void UpdateChangesOnlyTheChosenRows()
        {
            DataAccessProvider db = People();
            // The entity's ID picks row 2. Then the predicate matches ages 30 and 40, so two rows
            // gain a year.
            Assert.Equal(1, db.Update(new Person { ID = 2, Name = "Bo", Age = 26 }));
            Assert.Equal("1Ann30,2Bo26,3Cid40", Names(db.SelectAll<Person>()));
            Assert.Equal(2, db.Update<Person>(p => p.Age > 28, p => p.Age += 1));
            Assert.Equal("1Ann31,2Bo26,3Cid41", Names(db.SelectAll<Person>()));

            // Table returns a new provider, but db works on the same database. Tag has no
            // identifier, so updating by entity matches no row and returns 0.
            Table("Tag", "Label Varchar(20), Weight Int");
            db.Insert(new Tag { Label = "a", Weight = 1 });
            Assert.Equal(0, db.Update(new Tag { Label = "b", Weight = 2 }));
            Assert.Equal("a", db.SelectAll<Tag>().Single().Label);
        }

        [Fact]
        public void DeleteByIdentifierColumnsOrPredicate()
        {
            DataAccessProvider db = People();
            Assert.Equal(1, db.Delete(new Person { ID = 1 }));
            // After row 1 is gone only Cid, aged 40, is over 30, leaving Bob.
            Assert.Equal(1, db.Delete<Person>(p => p.Age > 30));
            Assert.Equal("2Bob25", Names(db.SelectAll<Person>()));

            Table("Tag", "Label Varchar(20), Weight Int");
            db.Insert(new Tag { Label = "a", Weight = 1 });
            db.Insert(new Tag { Label = "a", Weight = 2 });
            // With no identifier the delete matches on every column, so only the row weighing 1
            // goes although both have label "a".
            Assert.Equal(1, db.Delete(new Tag { Label = "a", Weight = 1 }));
            Assert.Equal(2, db.SelectAll<Tag>().Single().Weight);
        }

        [Fact]
        public void AttributesMapOtherNames()
        {
            DataAccessProvider db = Table("customer_records", "customer_key Int Auto_Increment Primary Key, full_name Varchar(20), Age Int");
            db.Insert(new Customer { FullName = "Eve", Age = 20 });
            db.Insert(new Customer { FullName = "Fay", Age = 21 });
            Customer fay = db.Select<Customer>(c => c.FullName == "Fay").Single();
            // Fay was inserted second, so her auto-assigned key is 2.
            Assert.Equal(2, fay.Key);

            fay.Age = 22;
            Assert.Equal(1, db.Update(fay));
            // The entity read back carries key 1, which selects Eve's row for deletion.
            Assert.Equal(1, db.Delete(db.Select<Customer>(c => c.Key == 1).Single()));
            Customer left = db.SelectAll<Customer>().Single();
            Assert.Equal("Fay", left.FullName);
            Assert.Equal(22, left.Age);
        }
    }
}
