/*
 * Runs each kind of call on one MySQL-backed DataAccessProvider against a Book table: raw SQL
 * creates the table, typed calls insert and read Book objects, and a dynamic query filters and
 * sorts untyped rows. Typed updates and deletes then pick rows by predicate. The table is only
 * created when missing and the inserts always run, so every run adds three more books to whatever
 * earlier runs left.
 */
using System;
using System.Data.SqlClient;
using DataAccess;

namespace Example
{
    /// <summary>
    /// The properties match the Book table's columns by name; new books leave ID at 0 and the
    /// Auto_Increment column supplies the stored value.
    /// </summary>
    public class Book
    {
        private int _id;
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        private int _year;
        public int Year
        {
            get { return _year; }
            set { _year = value; }
        }
    }

    public static class Program
    {
        /// <summary>
        /// Stores, reads, updates and deletes books through a DataAccessProvider on MySQL.
        /// </summary>
        /// <param name="args">A MySQL connection string, by default the database that .ci/run prepares.</param>
        public static void Main(string[] args)
        {
            // A first command-line argument replaces the built-in connection string.
            string connectionString = args.Length > 0 ? args[0] : "Server=127.0.0.1;Database=dataaccess_test;Uid=dataaccess;Pwd=dataaccess;";
            DataAccessProvider provider = new DataAccessProvider(connectionString, DatabaseType.MySql);

            provider.ExecuteNonQuery("Create Table If Not Exists Book (ID Int Auto_Increment Primary Key, Title Varchar(100), Year Int)");

            foreach (Book book in new[] { new Book { Title = "Dune", Year = 1965 }, new Book { Title = "Emma", Year = 1815 }, new Book { Title = "Ubik", Year = 1969 } }) {
                Console.WriteLine("Insert " + book.Title + ": " + provider.Insert<Book>(book) + " row");
            }

            foreach (Book book in provider.SelectAll<Book>()) {
                Console.WriteLine("Book " + book.ID + ": " + book.Title + " (" + book.Year + ")");
            }

            // Rows come back as plain objects, so the filter and sort key cast to dynamic and
            // resolve Year at run time; on an empty table this prints 1969 then 1965 and skips
            // 1815.
            foreach (dynamic row in provider.Select("Book", r => ((dynamic)r).Year > 1900, r => ((dynamic)r).Year, SortOrder.Descending)) {
                Console.WriteLine("After 1900, newest first: " + row.Title + " (" + row.Year + ")");
            }

            // The predicate picks rows and the action edits each one; titles repeat after several
            // runs, so the counts can exceed one.
            Console.WriteLine("Update Emma: " + provider.Update<Book>(b => b.Title == "Emma", b => b.Year = 1816) + " row(s)");
            Console.WriteLine("Delete Ubik: " + provider.Delete<Book>(b => b.Title == "Ubik") + " row(s)");
            Console.WriteLine("Books left: " + provider.SelectAll<Book>().Count);
        }
    }
}
