// Stand-in for the Welririx framework: web controls, built on System.Web's own controls.
// A control names the component property it shows in Property (e.g. "InspSched.TimeInterval");
// a rule runs from a Button, a popup button, a changed drop-down or asset type.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using WebControls = System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
    /// <summary>A control whose value the host and the applets read and write.</summary>
    public interface IValueControl
    {
        string UniqueID { get; }
        /// <summary>The component property (or, in a search, the entity property) it shows.</summary>
        string Property { get; }
        object GetValue();
        void SetValue(object value);
        IEnumerable<IDOperativeByCommonID> GetCriteria(string module);
        object SaveSnapshot();
        void LoadSnapshot(object snapshot);
    }

    public enum EditBoxDataType { String, Integer, Decimal, Date }

    public class EditBox : TextBox, IValueControl, IPostBackEventHandler
    {
        public string Property { get; set; }
        public EditBoxDataType DataType { get; set; }
        /// <summary>A rule run by the popup button beside the box; the box is the rule's source.</summary>
        public string PopupRule { get; set; }

        public bool IsValidValue()
        {
            string text = Text.Trim();
            if (text == "") return true;
            switch (DataType)
            {
                case EditBoxDataType.Integer: int i; return int.TryParse(text, out i);
                case EditBoxDataType.Decimal: decimal d; return decimal.TryParse(text, out d);
                case EditBoxDataType.Date: DateTime t; return DateTime.TryParse(text, out t);
                default: return true;
            }
        }

        /// <summary>A string, an int (0 when empty), a decimal or a DateTime (null when empty).</summary>
        public object GetValue()
        {
            string text = Text.Trim();
            switch (DataType)
            {
                case EditBoxDataType.Integer: return Converter.CastToInt(text);
                case EditBoxDataType.Decimal: decimal d; return decimal.TryParse(text, out d) ? d : 0m;
                case EditBoxDataType.Date: DateTime t; return DateTime.TryParse(text, out t) ? (object)t : null;
                default: return Text;
            }
        }

        public void SetValue(object value)
        {
            if (value is DateTime)
                Text = (DateTime)value == NullDefault.DateTimeDefault ? "" : ((DateTime)value).ToShortDateString();
            else if (value is decimal)
                Text = ((decimal)value).ToString("0.00");
            else
                Text = Converter.CastToString(value);
        }

        public IEnumerable<IDOperativeByCommonID> GetCriteria(string module)
        {
            if (Text.Trim() != "" && IsValidValue())
                yield return new IDOperativeByCommonID(module, Property, ComparisonOperator.EQ, GetValue());
        }

        public object SaveSnapshot() { return new object[] { Text, Enabled }; }

        public void LoadSnapshot(object snapshot)
        {
            object[] s = (object[])snapshot;
            Text = (string)s[0];
            Enabled = (bool)s[1];
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!string.IsNullOrEmpty(PopupRule)) Page.ClientScript.GetPostBackEventReference(this, "popup");
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            if (!string.IsNullOrEmpty(PopupRule))
                writer.Write("<input type=\"button\" class=\"popup\" id=\"" + ClientID + "_popup\" value=\"...\" onclick=\""
                    + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackEventReference(this, "popup")) + "\" />");
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument == "popup" && !string.IsNullOrEmpty(PopupRule)) ((Page)Page).RunRule(PopupRule, ID);
        }
    }

    public class Label : WebControls.Label, IValueControl
    {
        public string Property { get; set; }
        public object GetValue() { return Text; }
        public void SetValue(object value) { Text = Grid.Format(value); }
        public IEnumerable<IDOperativeByCommonID> GetCriteria(string module) { yield break; }
        public object SaveSnapshot() { return Text; }
        public void LoadSnapshot(object snapshot) { Text = (string)snapshot; }
    }

    public class CheckBox : WebControls.CheckBox, IValueControl
    {
        public string Property { get; set; }
        public object GetValue() { return Checked; }
        public void SetValue(object value) { Checked = value is bool ? (bool)value : Welririx.Core.Business.Component.ConvertTo(value, typeof(bool)).Equals(true); }
        public IEnumerable<IDOperativeByCommonID> GetCriteria(string module) { yield break; }
        public object SaveSnapshot() { return new object[] { Checked, Enabled }; }

        public void LoadSnapshot(object snapshot)
        {
            object[] s = (object[])snapshot;
            Checked = (bool)s[0];
            Enabled = (bool)s[1];
        }
    }

    public class DropDownItem
    {
        public DropDownItem(string text, string value, string description)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; private set; }
        public string Value { get; private set; }
    }

    public class DropDownBox : DropDownList, IValueControl
    {
        public string Property { get; set; }
        /// <summary>A rule run when the selection changes.</summary>
        public string Rule { get; set; }

        public void AddItem(DropDownItem item) { Items.Add(new ListItem(item.Text, item.Value)); }

        /// <summary>Selects the item of this value when there is one.</summary>
        public override string SelectedValue
        {
            get { return base.SelectedValue; }
            // A value that no item holds leaves the selection as it was, while DropDownList's own
            // setter throws ArgumentOutOfRangeException for such a value once the list has items.
            set
            {
                ListItem item = Items.FindByValue(value ?? "");
                if (item != null)
                {
                    ClearSelection();
                    item.Selected = true;
                }
            }
        }

        public string DefaultValue
        {
            get { return SelectedValue; }
            set { SelectedValue = value; }
        }

        public object GetValue() { return SelectedValue; }
        public void SetValue(object value) { SelectedValue = Converter.CastToString(value); }

        public IEnumerable<IDOperativeByCommonID> GetCriteria(string module)
        {
            if (!string.IsNullOrEmpty(SelectedValue))
                yield return new IDOperativeByCommonID(module, Property, ComparisonOperator.EQ, SelectedValue);
        }

        public object SaveSnapshot()
        {
            return new object[] { Items.Cast<ListItem>().Select(i => new[] { i.Text, i.Value }).ToArray(), SelectedValue, Enabled };
        }

        public void LoadSnapshot(object snapshot)
        {
            object[] s = (object[])snapshot;
            Items.Clear();
            foreach (string[] i in (string[][])s[0]) Items.Add(new ListItem(i[0], i[1]));
            SelectedValue = (string)s[1];
            Enabled = (bool)s[2];
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (!string.IsNullOrEmpty(Rule))
            {
                AutoPostBack = true;
                SelectedIndexChanged += delegate { ((Page)Page).RunRule(Rule, ID); };
            }
        }
    }

    /// <summary>Asset type code and asset ID; bound to a component's asset (e.g. "InspSched.Asset").</summary>
    public class AssetControl : CompositeControl, IValueControl
    {
        private EditBox m_TypeCode;
        private EditBox m_AssetID;

        public string Property { get; set; }
        /// <summary>A rule run when the asset type changes.</summary>
        public string Rule { get; set; }

        protected override void CreateChildControls()
        {
            m_TypeCode = new EditBox { ID = "typecodeEB", DataType = EditBoxDataType.Integer, Columns = 6 };
            m_AssetID = new EditBox { ID = "assetidEB", Columns = 16 };
            if (!string.IsNullOrEmpty(Rule))
            {
                m_TypeCode.AutoPostBack = true;
                m_TypeCode.TextChanged += delegate { ((Page)Page).RunRule(Rule, ID); };
            }
            Controls.Add(m_TypeCode);
            Controls.Add(m_AssetID);
        }

        public int AssetTypeValue
        {
            get { EnsureChildControls(); return Converter.CastToInt(m_TypeCode.Text); }
            set { EnsureChildControls(); m_TypeCode.Text = value.ToString(); }
        }

        public string AssetID
        {
            get { EnsureChildControls(); return m_AssetID.Text.Trim(); }
            set { EnsureChildControls(); m_AssetID.Text = value; }
        }

        /// <summary>Shows the asset's type and ID; the asset is read by key when only its key is set.</summary>
        public void Fill(Welririx.Core.Business.IComponent asset)
        {
            if (Converter.CastToInt(asset.GetProperty("AssetKey")) > 0 && Converter.CastToString(asset.GetProperty("ID")) == "")
                asset.LoadByKey();
            int type = Converter.CastToInt(asset.GetProperty("AssetType.AssetType"));
            EnsureChildControls();
            m_TypeCode.Text = type == 0 ? "" : type.ToString();
            AssetID = Converter.CastToString(asset.GetProperty("ID"));
        }

        /// <summary>Writes the type and ID into the asset and finds its key by ID.</summary>
        public void Post(Welririx.Core.Business.IComponent asset)
        {
            asset.SetProperty("AssetType.AssetType", AssetTypeValue);
            asset.SetProperty("ID", AssetID);
            asset.SetProperty("AssetKey", 0);
            if (AssetID != "" && asset.LoadByID().IsNoDataFound)
                asset.SetProperty("AssetKey", 0);
        }

        public object GetValue() { return AssetID; }
        public void SetValue(object value) { AssetID = Converter.CastToString(value); }

        public IEnumerable<IDOperativeByCommonID> GetCriteria(string module)
        {
            if (AssetTypeValue > 0) yield return new IDOperativeByCommonID(module, Property + ".AssetType", ComparisonOperator.EQ, AssetTypeValue);
            if (AssetID != "") yield return new IDOperativeByCommonID(module, Property + ".ID", ComparisonOperator.EQ, AssetID);
        }

        public object SaveSnapshot() { EnsureChildControls(); return new[] { m_TypeCode.Text, m_AssetID.Text }; }

        public void LoadSnapshot(object snapshot)
        {
            EnsureChildControls();
            string[] s = (string[])snapshot;
            m_TypeCode.Text = s[0];
            m_AssetID.Text = s[1];
        }

        protected override void Render(HtmlTextWriter writer)
        {
            EnsureChildControls();
            writer.Write("<span class=\"asset\" id=\"" + ClientID + "\">Asset type ");
            m_TypeCode.RenderControl(writer);
            writer.Write(" Asset ID ");
            m_AssetID.RenderControl(writer);
            writer.Write("</span>");
        }
    }

    public class GridColumn : System.Web.UI.Control
    {
        public string HeaderText { get; set; }
        /// <summary>The DB column shown; else the column of Property, else the data column named as the ID.</summary>
        public string DataField { get; set; }
        public string Property { get; set; }
    }

    /// <summary>A grid's rows with typed cell values, and which rows are selected.</summary>
    public class GridState
    {
        private readonly List<GridRow> m_Rows = new List<GridRow>();

        public List<GridRow> Rows { get { return m_Rows; } }

        public List<GridRow> SelectedRows { get { return m_Rows.Where(r => r.Selected).ToList(); } }

        public class GridCell
        {
            public object Value { get; set; }
        }

        public class GridRow
        {
            private readonly Dictionary<string, GridCell> m_Cells = new Dictionary<string, GridCell>(StringComparer.OrdinalIgnoreCase);

            public bool Selected { get; set; }

            /// <summary>Cells by column ID, by DB field and by property path.</summary>
            public Dictionary<string, GridCell> Cells { get { return m_Cells; } }
        }
    }

    /// <summary>Rows of a DataTable in columns; a check box selects a row, a link zooms to it.</summary>
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class Grid : WebControl, IValueControl, IPostBackEventHandler
    {
        public string Property { get; set; }
        /// <summary>A rule run by a row's zoom link, given the row's ZoomField value.</summary>
        public string ZoomRule { get; set; }
        public string ZoomField { get; set; }
        public string ZoomText { get; set; } = "Zoom";

        private string StateKey { get { return "__grid:" + UniqueID; } }

        private GridState State
        {
            get
            {
                AppletContext ctx = AppletRequest.Current.PageContext;
                if (ctx == null) return new GridState();
                object state;
                if (!ctx.State.TryGetValue(StateKey, out state)) ctx.State[StateKey] = state = new GridState();
                return (GridState)state;
            }
            set { AppletContext ctx = AppletRequest.Current.PageContext; if (ctx != null) ctx.State[StateKey] = value; }
        }

        public IEnumerable<GridColumn> Columns { get { return Controls.OfType<GridColumn>(); } }

        public void AddData(DataTable table)
        {
            AddData(table, path => null);
        }

        /// <summary>Binds the table's rows; columnOf gives a property path's DB column.</summary>
        public void AddData(DataTable table, Func<string, string> columnOf)
        {
            GridState state = new GridState();
            foreach (DataRow row in table.Rows)
            {
                GridState.GridRow r = new GridState.GridRow();
                foreach (DataColumn dc in table.Columns)
                    r.Cells[dc.ColumnName] = new GridState.GridCell { Value = row[dc] is DBNull ? null : row[dc] };
                foreach (GridColumn col in Columns)
                {
                    string field = col.DataField ?? (col.Property == null ? null : columnOf(col.Property)) ?? col.ID;
                    GridState.GridCell cell = new GridState.GridCell { Value = field != null && table.Columns.Contains(field) && !(row[field] is DBNull) ? row[field] : null };
                    foreach (string name in new[] { col.ID, field, col.Property })
                        if (name != null) r.Cells[name] = cell;
                }
                state.Rows.Add(r);
            }
            State = state;
        }

        public object GetValue() { return State; }
        public void SetValue(object value) { if (value is DataTable) AddData((DataTable)value); }
        public IEnumerable<IDOperativeByCommonID> GetCriteria(string module) { yield break; }
        public object SaveSnapshot() { return null; }
        public void LoadSnapshot(object snapshot) { }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Page.IsPostBack && Page.Request.HttpMethod == "POST")
            {
                string[] selected = Page.Request.Form.GetValues(UniqueID + "$sel") ?? new string[0];
                GridState state = State;
                for (int i = 0; i < state.Rows.Count; i++)
                    state.Rows[i].Selected = selected.Contains(i.ToString(CultureInfo.InvariantCulture));
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!string.IsNullOrEmpty(ZoomRule)) Page.ClientScript.GetPostBackEventReference(this, "");
        }

        internal static string Format(object value)
        {
            if (value is DateTime) return (DateTime)value == NullDefault.DateTimeDefault ? "" : ((DateTime)value).ToShortDateString();
            return Converter.CastToString(value);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            GridState state = State;
            writer.Write("<table class=\"grid\" id=\"" + ClientID + "\"><tr><th></th>");
            foreach (GridColumn col in Columns) writer.Write("<th>" + HttpUtility.HtmlEncode(col.HeaderText ?? col.ID) + "</th>");
            if (!string.IsNullOrEmpty(ZoomRule)) writer.Write("<th></th>");
            writer.Write("</tr>");
            for (int i = 0; i < state.Rows.Count; i++)
            {
                GridState.GridRow row = state.Rows[i];
                writer.Write("<tr><td><input type=\"checkbox\" name=\"" + UniqueID + "$sel\" value=\"" + i + "\"" + (row.Selected ? " checked=\"checked\"" : "") + " /></td>");
                foreach (GridColumn col in Columns)
                    writer.Write("<td>" + HttpUtility.HtmlEncode(Format(row.Cells[col.ID].Value)) + "</td>");
                if (!string.IsNullOrEmpty(ZoomRule))
                    writer.Write("<td><a class=\"zoom\" href=\"javascript:" + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackEventReference(this, "zoom:" + i)) + "\">" + HttpUtility.HtmlEncode(ZoomText) + "</a></td>");
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            int i = int.Parse(eventArgument.Substring("zoom:".Length), CultureInfo.InvariantCulture);
            GridState.GridCell cell;
            State.Rows[i].Cells.TryGetValue(ZoomField ?? "", out cell);
            ((Page)Page).RunRule(ZoomRule, ID, Converter.CastToString(cell == null ? null : cell.Value));
        }
    }

    /// <summary>Runs the applet rule named in Rule.</summary>
    public class Button : WebControls.Button
    {
        public string Rule { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (!string.IsNullOrEmpty(Rule)) ((Page)Page).RunRule(Rule, ID);
        }
    }

    public class MenuCommand : LinkButton
    {
        public string Rule { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (!string.IsNullOrEmpty(Rule)) ((Page)Page).RunRule(Rule, ID);
        }
    }

    public class NavigationBar : Panel { }

    public class GroupBox : Panel { }

    public class GroupArea : Panel { }

    public class SearchGridLayout : Panel { }

    public class HTMLComments : Literal { }

    /// <summary>Holds the user control of a contained applet.</summary>
    public class UserControlContainer : Panel { }

    /// <summary>Something the page shows after a rule: a message, a validation message.</summary>
    public abstract class PageCommand
    {
        public abstract string Render();
    }

    public class CmdMessageBox : PageCommand
    {
        private readonly string m_Text;

        public CmdMessageBox(string text) { m_Text = text; }

        public override string Render()
        {
            return "<div class=\"msgbox\">" + HttpUtility.HtmlEncode(m_Text) + "</div>";
        }
    }

    public class CmdSetValidationMsg : PageCommand
    {
        private readonly string m_ControlId;
        private readonly string m_Text;

        public CmdSetValidationMsg(string controlId, string text)
        {
            m_ControlId = controlId;
            m_Text = text;
        }

        public override string Render()
        {
            return "<div class=\"validation\" data-control=\"" + HttpUtility.HtmlAttributeEncode(m_ControlId) + "\">" + HttpUtility.HtmlEncode(m_Text) + "</div>";
        }
    }

    public class CmdUpdateRecordSuccess : PageCommand
    {
        public override string Render()
        {
            return "<div class=\"success\">The record was updated.</div>";
        }
    }

    /// <summary>A page of an applet; the host ties it to its applet through the request's ctx.</summary>
    public class Page : System.Web.UI.Page
    {
        public string HeaderTitle { get; set; }

        /// <summary>The file name of the page shown.</summary>
        public virtual string ViewPage { get { return System.IO.Path.GetFileName(Request.Path); } }

        public Result AddCommand(PageCommand command)
        {
            AppletRequest.Current.Messages.Add(command);
            return Result.Success;
        }

        /// <summary>Runs a rule of the page's applet, raised by the control sourceId.</summary>
        public void RunRule(string rule, string sourceId, params object[] args)
        {
            AppletHost.RunRule(this, rule, sourceId, args);
        }

        private readonly LiteralControl m_Header = new LiteralControl();

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            System.Web.UI.HtmlControls.HtmlForm form = AppletHost.All<System.Web.UI.HtmlControls.HtmlForm>(this).FirstOrDefault();
            if (form != null) form.Controls.AddAt(0, m_Header);
            AppletHost.Attach(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            AppletHost.Load(this);
        }

        protected override void OnPreRender(EventArgs e)
        {
            AppletHost.Finish(this);
            base.OnPreRender(e);
            m_Header.Text = "<h1 class=\"header\">" + HttpUtility.HtmlEncode(HeaderTitle ?? "") + "</h1>"
                + string.Concat(AppletRequest.Current.Messages.Select(m => m.Render()));
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!AppletRequest.Current.Redirected) base.Render(writer);
        }
    }

    public class InfoViewerPage : Page { }
}

namespace Welririx.Property
{
    /// <summary>An address display; the schedule pages show no address.</summary>
    public class AddressControl : Panel { }
}
