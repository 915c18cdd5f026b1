// Stand-in for the SimpleSQL plug-in (a SQLite wrapper): SimpleSQLManager over a SQLite file in
// Application.persistentDataPath, opened on first use, handing the SQL to the served package
// sqlite-net-pcl. CreateTable and Insert read SimpleSQL's own column attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
    [AttributeUsage(AttributeTargets.Property)] public sealed class PrimaryKeyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Property)] public sealed class AutoIncrementAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Property)] public sealed class NotNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MaxLengthAttribute : Attribute
    {
        public int Value { get; }
        public MaxLengthAttribute(int length) { Value = length; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DefaultAttribute : Attribute
    {
        public object Value { get; }
        public DefaultAttribute(object value) { Value = value; }
    }

    public class SimpleSQLManager : MonoBehaviour
    {
        public const string FileName = "game.sqlite";
        SQLiteConnection connection;

        SQLiteConnection Db => connection ??= new SQLiteConnection(Path.Combine(Application.persistentDataPath, FileName));

        public List<T> Query<T>(string sql, params object[] args) where T : new() => Db.Query<T>(sql, args);

        public int Execute(string sql, params object[] args) => Db.Execute(sql, args);

        public TableQuery<T> Table<T>() where T : new() => Db.Table<T>();

        /// <summary>Inserts every mapped property but an auto-incremented key.</summary>
        public int Insert(object obj)
        {
            var columns = Columns(obj.GetType()).Where(p => p.GetCustomAttribute<AutoIncrementAttribute>() == null).ToList();
            string sql = "INSERT INTO \"" + obj.GetType().Name + "\" (" + string.Join(", ", columns.Select(p => "\"" + p.Name + "\""))
                + ") VALUES (" + string.Join(", ", columns.Select(p => "?")) + ")";
            // The new row's id is not written back into an auto-incremented key property, unlike
            // sqlite-net's Insert, which sets it on the object.
            return Db.Execute(sql, columns.Select(p => p.GetValue(obj)).ToArray());
        }

        public int CreateTable<T>()
        {
            var defs = Columns(typeof(T)).Select(p =>
            {
                string def = "\"" + p.Name + "\" " + SqlType(p);
                if (p.GetCustomAttribute<PrimaryKeyAttribute>() != null) def += " PRIMARY KEY";
                if (p.GetCustomAttribute<AutoIncrementAttribute>() != null) def += " AUTOINCREMENT";
                if (p.GetCustomAttribute<NotNullAttribute>() != null) def += " NOT NULL";
                var d = p.GetCustomAttribute<DefaultAttribute>();
                if (d != null) def += " DEFAULT " + Literal(d.Value);
                return def;
            });
            // A table that already exists is left unchanged in this stub, unlike sqlite-net's
            // CreateTable, which adds the columns it lacks.
            return Db.Execute("CREATE TABLE IF NOT EXISTS \"" + typeof(T).Name + "\" (" + string.Join(", ", defs) + ")");
        }

        static IEnumerable<PropertyInfo> Columns(Type type) =>
            type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead && p.CanWrite);

        static string SqlType(PropertyInfo p)
        {
            var t = p.PropertyType;
            if (t == typeof(int) || t == typeof(long) || t == typeof(bool)) return "INTEGER";
            if (t == typeof(float) || t == typeof(double)) return "FLOAT";
            var max = p.GetCustomAttribute<MaxLengthAttribute>();
            return max != null ? "VARCHAR(" + max.Value + ")" : "TEXT";
        }

        static string Literal(object value)
        {
            if (value is string s) return "'" + s.Replace("'", "''") + "'";
            if (value is bool b) return b ? "1" : "0";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
