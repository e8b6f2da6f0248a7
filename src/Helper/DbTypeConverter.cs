using System;
using System.Collections.Generic;
using System.Data;

namespace DataAccess.Helper
{
    public static class DbTypeConverter
    {
        private static readonly Dictionary<Type, DbType> _typeMap = new Dictionary<Type, DbType>
        {
            { typeof(byte), DbType.Byte },
            { typeof(sbyte), DbType.SByte },
            { typeof(short), DbType.Int16 },
            { typeof(ushort), DbType.UInt16 },
            { typeof(int), DbType.Int32 },
            { typeof(uint), DbType.UInt32 },
            { typeof(long), DbType.Int64 },
            { typeof(ulong), DbType.UInt64 },
            { typeof(float), DbType.Single },
            { typeof(double), DbType.Double },
            { typeof(decimal), DbType.Decimal },
            { typeof(bool), DbType.Boolean },
            { typeof(string), DbType.String },
            { typeof(char), DbType.StringFixedLength },
            { typeof(DateTime), DbType.DateTime },
            { typeof(DateTimeOffset), DbType.DateTimeOffset },
            { typeof(TimeSpan), DbType.Time },
            { typeof(Guid), DbType.Guid },
            { typeof(byte[]), DbType.Binary }
        };

        /// <summary>
        /// Returns the DbType that stores values of the given CLR type; a Nullable type maps like its underlying type.
        /// </summary>
        /// <param name="type">The property type to convert.</param>
        /// <returns>The matching DbType, or DbType.Object for any other type.</returns>
        public static DbType ConvertFromSystemType(Type type)
        {
            DbType dbType;
            Type underlyingType = Nullable.GetUnderlyingType(type) ?? type;
            return _typeMap.TryGetValue(underlyingType, out dbType) ? dbType : DbType.Object;
        }
    }
}
