// Stand-in for the Welririx framework: applets, the controllers behind the pages.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Resources;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Security;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
    public delegate Result EventDelegate(params object[] args);
}

namespace Welririx.Core.BatchProcessing
{
    /// <summary>An applet that configures a task; the task configuration page hosts it.</summary>
    public interface ITaskApplet
    {
        string TaskConfig { get; set; }
        Result OnValidate();
    }
}

namespace Welririx.UI.Web
{
    /// <summary>Names of values the host gives to a rule.</summary>
    public static class VContext
    {
        /// <summary>Its control value is the ID of the control that raised the rule.</summary>
        public const string SourceID = "__SourceID";
    }

    /// <summary>
    /// The base of all applets. The host makes a new instance for each request and keeps the
    /// applet's state values in the session between requests.
    /// </summary>
    public abstract class VisualApplet
    {
        internal AppletContext Context { get; set; }

        protected virtual string PageUrl { get { return ""; } }

        protected string PagePath { get { return AppletHost.PagePath; } }

        public Welririx.UI.Web.Controls.Page Page { get; internal set; }

        public User CurrentUser { get { return new User(); } }

        public CompList CompList
        {
            get
            {
                CompList list = GetStateValue("__CompList") as CompList;
                if (list == null) SaveStateValue("__CompList", list = new CompList());
                return list;
            }
        }

        #region State
        public void SaveStateValue(string key, object value) { Context.State[key] = value; }

        public object GetStateValue(string key)
        {
            object value;
            return Context.State.TryGetValue(key, out value) ? value : null;
        }

        public T GetStateValue<T>(string key)
        {
            object value = GetStateValue(key);
            return value is T ? (T)value : default(T);
        }

        public void ClearStateValue(string key) { Context.State.Remove(key); }

        protected internal virtual void SaveStateSettings() { }

        protected internal virtual void SaveStateSettings(bool final) { SaveStateSettings(); }

        protected internal virtual Result RetrieveStateSettings() { return Result.Success; }

        protected internal virtual void CleanUpStateSettings() { }

        protected internal virtual Result SetDefaultValues() { return Result.Success; }

        protected internal virtual Result InitialLoad() { return Result.Success; }
        #endregion

        #region Views
        public virtual Result InitView() { return SetViewPage(PageUrl); }

        public virtual Result InitView(object key) { return InitView(); }

        public Result SetViewPage(string url)
        {
            Context.ViewUrl = url;
            AppletRequest.Current.Navigate(Context);
            return Result.Success;
        }

        public Result OpenWindow(string url) { return SetViewPage(url); }

        public Result OpenWindow(string url, int width, int height) { return SetViewPage(url); }

        public Result OpenModalWindow(string url, int width, int height, string title) { return SetViewPage(url); }

        public Result CallChildApplet(string moniker, EventDelegate callback, params object[] args)
        {
            return AppletHost.Open(moniker, Context, callback == null ? null : callback.Method.Name, args, null);
        }

        public Result OpenApplet(string moniker, object key, bool newWindow)
        {
            return AppletHost.Open(moniker, Context, null, new[] { key }, null);
        }

        public Result CloseView(bool success, params object[] values)
        {
            AppletHost.Close(this, values);
            return Result.Success;
        }

        public Result CloseModalView(bool success, params object[] values) { return CloseView(success, values); }

        public Result OpenMessageBox(string text)
        {
            AppletRequest.Current.Messages.Add(new CmdMessageBox(text));
            return Result.Success;
        }

        /// <summary>Opens the host's popup that lists the entity's values of "Entity.Property".</summary>
        public Result SystemPopupSearch(string moniker, string field)
        {
            string target = AppletRequest.Current.SourceID;
            return AppletHost.Open(typeof(SystemPopupApplet).FullName, Context, null, new object[] { moniker, field, target ?? "" }, null);
        }
        #endregion

        #region Strings
        private string LocalString(string id)
        {
            foreach (string name in GetType().Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".resources")))
            {
                string text = new ResourceManager(name.Substring(0, name.Length - ".resources".Length), GetType().Assembly).GetString(id);
                if (text != null) return text;
            }
            return id;
        }

        public string LoadLocalString(string id) { return LocalString(id); }

        public string LoadLocalString(string id, string[] args) { return string.Format(LocalString(id), args); }

        public Result LoadLocalString(ref string text, string id)
        {
            text = LocalString(id);
            return Result.Success;
        }
        #endregion

        #region Controls
        public Control FindControl(string id) { return Page == null ? null : AppletHost.Find(Page, id, false); }

        private Control FindContaining(string part) { return Page == null ? null : AppletHost.Find(Page, part, true); }

        public string GetDecoratedName(string id)
        {
            Control c = FindControl(id);
            return c == null ? null : c.UniqueID;
        }

        public object GetControlValue(string id)
        {
            if (id == VContext.SourceID) return AppletRequest.Current.SourceID;
            IValueControl c = FindControl(id) as IValueControl;
            return c == null ? null : c.GetValue();
        }

        public object GetControlValueContaining(string part)
        {
            IValueControl c = FindContaining(part) as IValueControl;
            return c == null ? null : c.GetValue();
        }

        public Result SetControlValue(string id, object value)
        {
            IValueControl c = FindControl(id) as IValueControl;
            if (c != null) c.SetValue(value);
            return Result.Success;
        }

        public Result SetControlValueContaining(string part, object value)
        {
            IValueControl c = FindContaining(part) as IValueControl;
            if (c != null) c.SetValue(value);
            return Result.Success;
        }

        public Result EnableControl(string id, bool enabled)
        {
            System.Web.UI.WebControls.WebControl c = FindControl(id) as System.Web.UI.WebControls.WebControl;
            if (c != null) c.Enabled = enabled;
            return Result.Success;
        }

        public Result SetControlAttribute(string id, string attribute, object value)
        {
            System.Web.UI.WebControls.WebControl c = FindControl(id) as System.Web.UI.WebControls.WebControl;
            if (c != null) c.Attributes[attribute] = Converter.CastToString(value);
            return Result.Success;
        }

        /// <summary>Every box's text must fit its data type.</summary>
        public bool ValidatePageControls()
        {
            bool valid = true;
            if (Page == null) return true;
            foreach (EditBox box in AppletHost.All<EditBox>(Page))
            {
                if (!box.IsValidValue())
                {
                    valid = false;
                    Page.AddCommand(new CmdSetValidationMsg(box.ID, "'" + box.Text + "' is not a valid " + box.DataType.ToString().ToLowerInvariant() + "."));
                }
            }
            return valid;
        }

        /// <summary>No child applets are embedded in the stand-in's pages.</summary>
        public Result ValidateChildApplets() { return Result.Success; }
        #endregion

        #region Components
        public IComponent NewComponent(string moniker)
        {
            Type type = moniker == null ? null : ServerApplication.FindType(moniker);
            return type == null ? null : (IComponent)Activator.CreateInstance(type);
        }

        public IComponent NewComponent(string moniker, User user) { return NewComponent(moniker); }

        public T NewComponent<T>() { return ServerApplication.Resolve<T>(); }
        #endregion
    }

    public abstract class ChildVisualApplet : VisualApplet
    {
    }

    /// <summary>An applet shown as a user control inside a container.</summary>
    public abstract class ContainedVisualApplet : VisualApplet
    {
        public virtual Result InitViewEx(object key, UserControlContainer ucc)
        {
            Context.ViewUrl = PageUrl;
            return Result.Success;
        }

        public virtual Result InitViewEx(object key, UserControlContainer ucc, string inspectionSource)
        {
            return InitViewEx(key, ucc);
        }

        public Result InitViewEx(object key, string id)
        {
            Context.ViewUrl = PageUrl;
            return Result.Success;
        }

        public virtual Result OnValidate() { return Result.Success; }
    }

    /// <summary>Shows one record of an entity, with next and previous.</summary>
    public abstract class InfoViewerApplet : ChildVisualApplet
    {
        public Result InitInfoViewer(object key, string componentId)
        {
            SaveStateValue("__InfoComponent", componentId);
            return Result.Success;
        }

        private Result Move(bool next)
        {
            Component comp = CompList.GetByID((string)GetStateValue("__InfoComponent")) as Component;
            if (comp == null) return Result.NoDataFound;
            EntityMap map = Database.MapOf(comp.GetType());
            int current = Converter.CastToInt(comp.GetProperty(map.KeyPath));
            int[] keys;
            lock (Database.SyncRoot)
                keys = Database.Table(map).Rows.Cast<DataRow>().Select(r => Converter.CastToInt(r[map.KeyColumn])).ToArray();
            int[] candidates = next ? keys.Where(k => k > current).ToArray() : keys.Where(k => k < current).ToArray();
            if (candidates.Length == 0)
            {
                OpenMessageBox(next ? "This is the last record." : "This is the first record.");
                return Result.Success;
            }
            comp.SetProperty(map.KeyPath, next ? candidates.Min() : candidates.Max());
            Result result = comp.LoadByKey();
            if (Page != null) AppletHost.FillBoundControls(this);
            return result;
        }

        public virtual Result InfoNextButtonClicked(object param, bool windowClosed) { return Move(true); }

        public virtual Result InfoPreviousButtonClicked(object param, bool windowClosed) { return Move(false); }

        public virtual Result DefaultUpdateRule() { return Result.Success; }
    }

    /// <summary>The host's list of an entity's values; a pick is written into the control that asked.</summary>
    public class SystemPopupApplet : ChildVisualApplet
    {
        protected override string PageUrl { get { return PagePath + "/SystemPopup.axd"; } }

        public Result InitView(string moniker, string field, string target)
        {
            SaveStateValue("Moniker", moniker);
            SaveStateValue("Field", field);
            SaveStateValue("Target", target);
            return SetViewPage(PageUrl);
        }

        /// <summary>The distinct values of the field.</summary>
        public List<string> Values()
        {
            EntityMap map = Database.MapOf(ServerApplication.FindType((string)GetStateValue("Moniker")));
            string field = (string)GetStateValue("Field");
            string column = map.ColumnOf(field.Substring(field.IndexOf('.') + 1));
            lock (Database.SyncRoot)
                return Database.Table(map).Rows.Cast<DataRow>().Select(r => Converter.CastToString(r[column])).Distinct().OrderBy(v => v).ToList();
        }

        public Result OnPick(string value)
        {
            AppletHost.Close(this, null);
            Context.Parent.PendingValues[(string)GetStateValue("Target")] = value;
            return Result.Success;
        }
    }
}

namespace Welririx.Search
{
    using Welririx.UI.Web;

    /// <summary>A search: criteria from the view's bound controls plus the applet's filter, results in a grid.</summary>
    public abstract class SearchApplet : ContainedVisualApplet
    {
        public Result InitView(bool newWindow, string url)
        {
            return SetViewPage(url);
        }

        public override Result InitView(object key) { return InitView(); }

        public virtual Result PerformSearch() { return PerformSearch(new DBOperativeCollection(), false); }

        public Result PerformSearch(DBOperativeCollection filter, bool newWindow)
        {
            DBOperativeCollection all = new DBOperativeCollection();
            all.AddRange(filter);
            string module = filter.Count > 0 ? filter[0].Module : "AssetManagement";
            string entity = filter.Count > 0 ? filter[0].Entity : null;
            foreach (IValueControl c in AppletHost.All<IValueControl>(Page))
            {
                if (string.IsNullOrEmpty(c.Property) || (entity != null && !c.Property.StartsWith(entity + "."))) continue;
                all.AddRange(c.GetCriteria(module));
            }
            EntityMap map = Database.MapOf(module, entity ?? all.First().Entity);
            DataTablePager table = new DataTablePager(map.Table);
            lock (Database.SyncRoot)
            {
                DataTable source = Database.Table(map);
                foreach (DataColumn col in source.Columns) table.Columns.Add(col.ColumnName, col.DataType);
                foreach (DataRow row in Database.Select(map, Database.CriteriaOf(map, all))) table.ImportRow(row);
            }
            Grid grid = AppletHost.All<Grid>(Page).FirstOrDefault();
            return LoadGridData(table, grid == null ? null : (GridState)grid.GetValue());
        }

        /// <summary>Shows the rows in the grid; a column bound to "Entity.Property" shows that property's DB column.</summary>
        protected virtual Result LoadGridData(DataTablePager table, GridState gdState)
        {
            Grid grid = AppletHost.All<Grid>(Page).FirstOrDefault();
            if (grid == null) return Result.Success;
            grid.AddData(table, path => { EntityMap m = Database.MapOf("AssetManagement", path.Split('.')[0]); return m == null ? null : m.ColumnOf(path.Substring(path.IndexOf('.') + 1)); });
            if (table.Rows.Count == 0) OpenMessageBox("No records were found.");
            return Result.Success;
        }
    }
}
