// Stand-in for the Welririx framework: data access. The database is an in-memory DataSet
// loaded from the application's App_Data folder at first use and kept until the process ends.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Welririx.Core.Business;

namespace Welririx.Core.Data
{
    /// <summary>EQ, Equal and EqualTo have one meaning.</summary>
    public enum ComparisonOperator
    {
        EQ = 0,
        Equal = 0,
        EqualTo = 0
    }

    /// <summary>One criterion: module, "Entity.Property.Path", operator and value.</summary>
    public class IDOperativeByCommonID
    {
        public string Module { get; private set; }
        public string Field { get; private set; }
        public ComparisonOperator Operator { get; private set; }
        public object Value { get; private set; }

        public IDOperativeByCommonID(string module, string field, ComparisonOperator op, object value)
        {
            Module = module;
            Field = field;
            Operator = op;
            Value = value;
        }

        public string Entity { get { return Field.Split('.')[0]; } }

        public string PropertyPath { get { return Field.Substring(Field.IndexOf('.') + 1); } }
    }

    public class DBOperativeCollection : List<IDOperativeByCommonID>
    {
    }

    /// <summary>
    /// Declares once which column each property path of an entity maps to. The map serves the
    /// entity's loads and saves, its collection's filters, the search and the system popup.
    /// </summary>
    public class EntityMap
    {
        private readonly List<KeyValuePair<string, string>> m_Columns = new List<KeyValuePair<string, string>>();

        public EntityMap(string table, string keyPath, params string[] idPaths)
        {
            Table = table;
            KeyPath = keyPath;
            IdPaths = idPaths;
        }

        public string Table { get; private set; }
        public string KeyPath { get; private set; }
        public string[] IdPaths { get; private set; }
        public Type EntityType { get; internal set; }

        public IEnumerable<KeyValuePair<string, string>> Columns { get { return m_Columns; } }

        public EntityMap Map(string path, string column)
        {
            m_Columns.Add(new KeyValuePair<string, string>(path, column));
            return this;
        }

        public string KeyColumn { get { return ColumnOf(KeyPath); } }

        /// <summary>
        /// The column of a property path. A path that names a related entity compares on that
        /// entity's key (e.g. "Asset" is "Asset.AssetKey").
        /// </summary>
        public string ColumnOf(string path)
        {
            foreach (var c in m_Columns)
                if (string.Equals(c.Key, path, StringComparison.OrdinalIgnoreCase)) return c.Value;
            if (EntityType != null)
            {
                Type related = Component.PropertyType(EntityType, path);
                if (related != null && typeof(Component).IsAssignableFrom(ServerApplication.FindImplementation(related)))
                {
                    EntityMap relatedMap = Database.MapOf(ServerApplication.FindImplementation(related));
                    if (relatedMap != null)
                        foreach (var c in m_Columns)
                            if (string.Equals(c.Key, path + "." + relatedMap.KeyPath, StringComparison.OrdinalIgnoreCase)) return c.Value;
                }
            }
            return null;
        }
    }

    public class Criterion
    {
        public Criterion(string column, object value)
        {
            Column = column;
            Value = value;
        }

        public string Column { get; private set; }
        public object Value { get; private set; }
    }

    /// <summary>The in-memory database.</summary>
    public static class Database
    {
        private static readonly object s_Lock = new object();
        private static DataSet s_Data;
        private static readonly Dictionary<Type, EntityMap> s_Maps = new Dictionary<Type, EntityMap>();

        public static object SyncRoot { get { return s_Lock; } }

        public static DataSet Data
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_Data == null) s_Data = Build();
                    return s_Data;
                }
            }
        }

        public static EntityMap MapOf(Type entityType)
        {
            lock (s_Lock)
            {
                EntityMap map;
                if (!s_Maps.TryGetValue(entityType, out map))
                {
                    Component proto = entityType.IsAbstract || entityType.ContainsGenericParameters || entityType.GetConstructor(Type.EmptyTypes) == null
                        ? null : (Component)Activator.CreateInstance(entityType);
                    map = proto == null ? null : proto.EntityMap;
                    if (map != null) map.EntityType = entityType;
                    s_Maps[entityType] = map;
                }
                return map;
            }
        }

        /// <summary>The map of module "AssetManagement" + entity "X": the class Welririx.AssetManagement.X.</summary>
        public static EntityMap MapOf(string module, string entity)
        {
            Type t = ServerApplication.FindType("Welririx." + module + "." + entity);
            return t == null ? null : MapOf(t);
        }

        private static DataSet Build()
        {
            DataSet ds = new DataSet("Database");
            foreach (Type t in ServerApplication.AllTypes().Where(t => typeof(Component).IsAssignableFrom(t)))
            {
                EntityMap map = MapOf(t);
                if (map == null || ds.Tables.Contains(map.Table)) continue;
                DataTable table = ds.Tables.Add(map.Table);
                foreach (var c in map.Columns)
                {
                    if (table.Columns.Contains(c.Value)) continue;
                    Type type = Component.PropertyType(t, c.Key) ?? typeof(string);
                    table.Columns.Add(c.Value, Nullable.GetUnderlyingType(type) ?? type);
                }
            }
            string root = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath ?? AppDomain.CurrentDomain.BaseDirectory;
            string folder = Path.Combine(root, "App_Data");
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f))
                    ds.ReadXml(file, XmlReadMode.IgnoreSchema);
            ds.AcceptChanges();
            return ds;
        }

        public static DataTable Table(EntityMap map)
        {
            return Data.Tables[map.Table];
        }

        public static DataRow[] Select(EntityMap map, IEnumerable<Criterion> criteria)
        {
            lock (s_Lock)
            {
                DataTable table = Table(map);
                List<Criterion> list = criteria.ToList();
                return table.Rows.Cast<DataRow>().Where(r => list.All(c => Matches(table, r, c))).ToArray();
            }
        }

        /// <summary>Criteria of a filter that names this map's entity, as columns and values.</summary>
        public static List<Criterion> CriteriaOf(EntityMap map, IEnumerable<IDOperativeByCommonID> filter)
        {
            List<Criterion> result = new List<Criterion>();
            foreach (IDOperativeByCommonID op in filter)
            {
                string column = map.ColumnOf(op.PropertyPath);
                if (column == null) throw new ArgumentException("No column is mapped for " + op.Field);
                result.Add(new Criterion(column, op.Value));
            }
            return result;
        }

        private static bool Matches(DataTable table, DataRow row, Criterion c)
        {
            object cell = row[c.Column];
            if (c.Value == null || c.Value is DBNull) return cell is DBNull;
            if (cell is DBNull) return false;
            Type type = table.Columns[c.Column].DataType;
            if (type == typeof(string))
                return string.Equals(cell.ToString().Trim(), c.Value.ToString().Trim(), StringComparison.OrdinalIgnoreCase);
            object value;
            try { value = Convert.ChangeType(c.Value, type); }
            catch (Exception) { return false; }
            return Equals(cell, value);
        }

        public static int NextKey(EntityMap map)
        {
            lock (s_Lock)
            {
                int max = 0;
                foreach (DataRow r in Table(map).Rows)
                    if (!(r[map.KeyColumn] is DBNull)) max = Math.Max(max, Convert.ToInt32(r[map.KeyColumn]));
                return max + 1;
            }
        }
    }
}

namespace Welririx.Core.Data.Paging
{
    /// <summary>One page of search results.</summary>
    public class DataTablePager : DataTable
    {
        public DataTablePager() { }

        public DataTablePager(string tableName) : base(tableName) { }
    }
}
