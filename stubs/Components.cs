// Stand-in for the Welririx framework: business components on the in-memory database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
    public interface IDataProvider
    {
        int GetInt(object dbValue);
    }

    public interface IReadOnlyComponent
    {
        object GetProperty(string path);
        IDataProvider GetProvider();
    }

    public interface IComponent : IReadOnlyComponent
    {
        void SetProperty(string path, object value);
        Result LoadByKey();
        Result LoadByID();
    }

    internal class DataProvider : IDataProvider
    {
        public int GetInt(object dbValue)
        {
            return dbValue is DBNull ? 0 : Converter.CastToInt(dbValue);
        }
    }

    /// <summary>
    /// A component: properties reached by dotted paths; an entity declares its EntityMap and is
    /// loaded and saved through it.
    /// </summary>
    public abstract class Component : IComponent
    {
        /// <summary>The entity's map of property paths to columns; null for a component that is no entity.</summary>
        protected internal virtual EntityMap EntityMap { get { return null; } }

        private EntityMap BoundMap { get { return Database.MapOf(GetType()); } }

        public IDataProvider GetProvider()
        {
            return new DataProvider();
        }

        public static Type PropertyType(Type type, string path)
        {
            foreach (string part in path.Split('.'))
            {
                PropertyInfo p = FindProperty(type, part);
                if (p == null) return null;
                type = p.PropertyType;
            }
            return type;
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            PropertyInfo p = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (p == null && type.IsInterface)
                p = type.GetInterfaces().Select(i => i.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)).FirstOrDefault(x => x != null);
            if (p == null && (type.IsInterface || type.IsAbstract))
            {
                Type impl = ServerApplication.FindImplementation(type);
                if (impl != type) p = FindProperty(impl, name);
            }
            return p;
        }

        public virtual object GetProperty(string path)
        {
            object target = this;
            foreach (string part in path.Split('.'))
            {
                if (target == null) return null;
                PropertyInfo p = FindProperty(target.GetType(), part);
                if (p == null) throw new ArgumentException("No property " + path + " on " + GetType().Name);
                target = p.GetValue(target, null);
            }
            return target;
        }

        public virtual void SetProperty(string path, object value)
        {
            string[] parts = path.Split('.');
            object target = this;
            for (int i = 0; i < parts.Length - 1; i++)
                target = FindProperty(target.GetType(), parts[i]).GetValue(target, null);
            PropertyInfo p = FindProperty(target.GetType(), parts[parts.Length - 1]);
            if (p == null) throw new ArgumentException("No property " + path + " on " + GetType().Name);
            p.SetValue(target, ConvertTo(value, p.PropertyType), null);
        }

        public static object ConvertTo(object value, Type type)
        {
            if (value == null || value is DBNull || (value is string && ((string)value).Trim() == "" && type != typeof(string)))
            {
                if (type == typeof(string)) return "";
                if (type == typeof(DateTime)) return NullDefault.DateTimeDefault;
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value)) return value;
            if (type == typeof(bool) && value is string)
            {
                string s = ((string)value).Trim();
                return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("on", StringComparison.OrdinalIgnoreCase) || s.Equals("Y", StringComparison.OrdinalIgnoreCase);
            }
            return Convert.ChangeType(value is string ? ((string)value).Trim() : value, type);
        }

        /// <summary>Copies a row into the mapped properties.</summary>
        public void LoadFrom(DataRow row)
        {
            foreach (var c in BoundMap.Columns)
                SetProperty(c.Key, row[c.Value]);
            OnLoaded();
        }

        /// <summary>Called after a row was loaded, to load related components.</summary>
        protected virtual void OnLoaded()
        {
        }

        private void CopyTo(DataRow row)
        {
            foreach (var c in BoundMap.Columns)
            {
                object value = GetProperty(c.Key);
                row[c.Value] = value ?? DBNull.Value;
            }
        }

        private Result LoadWhere(IEnumerable<Criterion> criteria)
        {
            DataRow[] rows = Database.Select(BoundMap, criteria);
            if (rows.Length == 0) return Result.NoDataFound;
            LoadFrom(rows[0]);
            return Result.Success;
        }

        /// <summary>Loads the row whose key is the key property's value.</summary>
        public virtual Result LoadByKey()
        {
            EntityMap map = BoundMap;
            return LoadWhere(new[] { new Criterion(map.KeyColumn, GetProperty(map.KeyPath)) });
        }

        /// <summary>Loads by the natural key: its ID paths, but for numbers left at zero.</summary>
        public virtual Result LoadByID()
        {
            EntityMap map = BoundMap;
            List<Criterion> criteria = new List<Criterion>();
            foreach (string path in map.IdPaths)
            {
                object value = GetProperty(path);
                if (value == null || (value is int && (int)value == 0)) continue;
                criteria.Add(new Criterion(map.ColumnOf(path), value));
            }
            if (criteria.Count == 0) return Result.NoDataFound;
            return LoadWhere(criteria);
        }

        /// <summary>Adds a row with the next key, which is written back to the key property.</summary>
        protected Result Insert()
        {
            EntityMap map = BoundMap;
            lock (Database.SyncRoot)
            {
                SetProperty(map.KeyPath, Database.NextKey(map));
                DataTable table = Database.Table(map);
                DataRow row = table.NewRow();
                CopyTo(row);
                table.Rows.Add(row);
            }
            return Result.Success;
        }

        /// <summary>Writes the properties to the row of the current key.</summary>
        protected Result Update()
        {
            EntityMap map = BoundMap;
            lock (Database.SyncRoot)
            {
                DataRow[] rows = Database.Select(map, new[] { new Criterion(map.KeyColumn, GetProperty(map.KeyPath)) });
                if (rows.Length == 0) return Result.NoDataFound;
                CopyTo(rows[0]);
            }
            return Result.Success;
        }

        /// <summary>Resets every mapped property to its default.</summary>
        public virtual void Clear()
        {
            foreach (var c in BoundMap.Columns)
                SetProperty(c.Key, null);
        }
    }

    /// <summary>A list of one entity's components, loaded through a filter.</summary>
    public class ComponentCollection<T> : Component, IEnumerable<T> where T : Component, new()
    {
        private readonly List<T> m_Items = new List<T>();

        public virtual Result Load(DBOperativeCollection filter)
        {
            EntityMap map = Database.MapOf(typeof(T));
            m_Items.Clear();
            foreach (DataRow row in Database.Select(map, Database.CriteriaOf(map, filter)))
            {
                T item = new T();
                item.LoadFrom(row);
                m_Items.Add(item);
            }
            return m_Items.Count == 0 ? Result.NoDataFound : Result.Success;
        }

        public Result Load()
        {
            return Load(new DBOperativeCollection());
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }

    /// <summary>The components of an applet, by ID.</summary>
    [Serializable]
    public class CompList
    {
        private readonly Dictionary<string, IComponent> m_Items = new Dictionary<string, IComponent>();

        public void Add(IComponent component, string id)
        {
            if (component != null) m_Items[id] = component;
        }

        public IComponent GetByID(string id)
        {
            IComponent c;
            return id != null && m_Items.TryGetValue(id, out c) ? c : null;
        }
    }
}

namespace Welririx.Core.Security
{
    /// <summary>The signed-in user.</summary>
    public class User : Welririx.Core.Business.Component
    {
    }
}
