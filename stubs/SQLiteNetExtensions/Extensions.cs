// Stand-in for SQLiteNetExtensions on sqlite-net: relationship attributes (OneToMany, ManyToOne,
// ForeignKey) and the read/delete extensions that follow them. A relationship property is ignored
// as a column; its rows are found through the [ForeignKey] property of the child type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 1,
        CascadeInsert = 2,
        CascadeDelete = 4,
        All = CascadeRead | CascadeInsert | CascadeDelete
    }

    public abstract class RelationshipAttribute : IgnoreAttribute
    {
        public CascadeOperation CascadeOperations { get; set; }
    }

    /// <summary>A list of child rows whose [ForeignKey(typeof(Parent))] column holds this row's key.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OneToManyAttribute : RelationshipAttribute
    {
    }

    /// <summary>The parent row whose key this row's [ForeignKey(typeof(Parent))] column holds.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ManyToOneAttribute : RelationshipAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; }
    }
}

namespace SQLiteNetExtensions.Extensions
{
    using SQLiteNetExtensions.Attributes;

    /// <summary>
    /// Only reads and recursive deletes are imitated here; the library's write extensions such as
    /// InsertWithChildren and UpdateWithChildren, and its OneToOne and ManyToMany attributes, have
    /// no counterpart in this stub.
    /// </summary>
    public static class ReadOperations
    {
        /// <summary>Rows matching the filter (all rows without one), with their relationships loaded.</summary>
        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false)
            where T : new()
        {
            var table = conn.Table<T>();
            var list = (filter == null ? table : table.Where(filter)).ToList();
            foreach (var item in list)
                conn.GetChildren(item, recursive);
            return list;
        }

        public static void GetChildren(this SQLiteConnection conn, object element, bool recursive = false)
        {
            GetChildren(conn, element, recursive, new HashSet<object>());
        }

        private static void GetChildren(SQLiteConnection conn, object element, bool recursive, HashSet<object> seen)
        {
            if (!seen.Add(element))
                return;

            var type = element.GetType();
            foreach (var property in type.GetRuntimeProperties())
            {
                object value = null;
                if (property.GetCustomAttribute<OneToManyAttribute>() != null)
                {
                    var childType = ElementType(property.PropertyType);
                    var foreignKey = Relationships.ForeignKeyTo(childType, type);
                    var childMapping = conn.GetMapping(childType);
                    var key = conn.GetMapping(type).PK.GetValue(element);
                    var rows = conn.Query(childMapping,
                        $"select * from \"{childMapping.TableName}\" where \"{childMapping.FindColumnWithPropertyName(foreignKey.Name).Name}\" = ?", key);
                    var list = (IList)Activator.CreateInstance(property.PropertyType.IsArray || property.PropertyType.IsInterface
                        ? typeof(List<>).MakeGenericType(childType) : property.PropertyType);
                    foreach (var row in rows)
                        list.Add(row);
                    value = property.PropertyType.IsArray ? ToArray(list, childType) : list;
                    property.SetValue(element, value);
                }
                else if (property.GetCustomAttribute<ManyToOneAttribute>() != null)
                {
                    var parentType = property.PropertyType;
                    var foreignKey = Relationships.ForeignKeyTo(type, parentType);
                    var key = foreignKey.GetValue(element);
                    value = key == null ? null : conn.Find(key, conn.GetMapping(parentType));
                    property.SetValue(element, value);
                }
                else
                {
                    continue;
                }

                // Recursion here follows every relationship just loaded, whatever its
                // CascadeOperations says; the library descends only into relationships marked with
                // CascadeRead.
                if (!recursive || value == null)
                    continue;
                if (value is IEnumerable children)
                    foreach (var child in children)
                        GetChildren(conn, child, true, seen);
                else
                    GetChildren(conn, value, true, seen);
            }
        }

        internal static Type ElementType(Type listType)
        {
            return listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments().Single();
        }

        private static Array ToArray(IList list, Type elementType)
        {
            var array = Array.CreateInstance(elementType, list.Count);
            list.CopyTo(array, 0);
            return array;
        }
    }

    public static class DeleteOperations
    {
        /// <summary>Deletes the row; with recursive, first the rows of its OneToMany lists as loaded on it.</summary>
        public static void Delete(this SQLiteConnection conn, object element, bool recursive)
        {
            // Every OneToMany list on the element is deleted, whatever its CascadeOperations says;
            // the library cascades a recursive delete only along relationships marked with
            // CascadeDelete.
            if (recursive)
            {
                foreach (var property in element.GetType().GetRuntimeProperties()
                    .Where(p => p.GetCustomAttribute<OneToManyAttribute>() != null))
                {
                    if (property.GetValue(element) is IEnumerable children)
                        foreach (var child in children.Cast<object>().ToList())
                            conn.Delete(child, true);
                }
            }
            conn.Delete(element);
        }
    }

    internal static class Relationships
    {
        /// <summary>The property of childType marked [ForeignKey(typeof(parentType))].</summary>
        internal static PropertyInfo ForeignKeyTo(Type childType, Type parentType)
        {
            return childType.GetRuntimeProperties().FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>()?.ForeignType == parentType)
                ?? throw new InvalidOperationException($"{childType.Name} has no [ForeignKey(typeof({parentType.Name}))] property.");
        }
    }
}
