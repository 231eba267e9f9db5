// Stand-in for the Welririx framework: the host that opens applets, ties each request's page to
// its applet, runs rules and moves between pages. Applet state lives in the session.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using WebControls = System.Web.UI.WebControls;

namespace Welririx.UI.Web
{
    /// <summary>One open applet: its state, its view and who called it.</summary>
    internal class AppletContext
    {
        public int Id;
        public string Moniker;
        public Dictionary<string, object> State = new Dictionary<string, object>();
        public string ViewUrl;
        /// <summary>A host page that shows this applet's user control (the task configuration page).</summary>
        public string HostPage;
        public AppletContext Parent;
        public string CallbackName;
        public bool Closed;
        public bool ReturnPending;
        public string ReturnCallback;
        public object[] ReturnValues;
        public Dictionary<string, object> PendingValues = new Dictionary<string, object>();
        public string SnapshotPath;
        public Dictionary<string, object> Snapshot = new Dictionary<string, object>();
    }

    /// <summary>What one request did: messages, where to go next, the rule's source.</summary>
    internal class AppletRequest
    {
        [ThreadStatic]
        private static AppletRequest t_Current;

        public List<PageCommand> Messages = new List<PageCommand>();
        public AppletContext NavigateTo;
        public string NavigateUrl;
        public bool Redirected;
        public string SourceID;
        public AppletContext PageContext;
        /// <summary>The applet opened last in this request.</summary>
        public AppletContext Opened;
        public VisualApplet Applet;

        public static AppletRequest Current
        {
            get
            {
                HttpContext http = HttpContext.Current;
                if (http == null) return t_Current ?? (t_Current = new AppletRequest());
                AppletRequest req = http.Items["__wrequest"] as AppletRequest;
                if (req == null) http.Items["__wrequest"] = req = new AppletRequest();
                return req;
            }
        }

        public void Navigate(AppletContext ctx)
        {
            NavigateTo = ctx;
            NavigateUrl = null;
        }
    }

    internal static class AppletHost
    {
        private static readonly Dictionary<int, AppletContext> s_Contexts = new Dictionary<int, AppletContext>();
        private static int s_NextId;

        public static string PagePath
        {
            get { return HttpRuntime.AppDomainAppVirtualPath == null ? "" : HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/'); }
        }

        private static Dictionary<int, AppletContext> Contexts
        {
            get
            {
                HttpSessionState session = HttpContext.Current == null ? null : HttpContext.Current.Session;
                if (session == null) return s_Contexts;
                Dictionary<int, AppletContext> contexts = session["__applets"] as Dictionary<int, AppletContext>;
                if (contexts == null) session["__applets"] = contexts = new Dictionary<int, AppletContext>();
                return contexts;
            }
        }

        public static string UrlOf(AppletContext ctx)
        {
            string page = ctx.HostPage ?? (ctx.ViewUrl.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase) ? PagePath + "/Container.axd" : ctx.ViewUrl);
            return page + "?ctx=" + ctx.Id;
        }

        private static VisualApplet Instantiate(AppletContext ctx)
        {
            Type type = ServerApplication.FindType(ctx.Moniker);
            if (type == null) throw new InvalidOperationException("No applet " + ctx.Moniker);
            VisualApplet applet = (VisualApplet)Activator.CreateInstance(type);
            applet.Context = ctx;
            return applet;
        }

        /// <summary>
        /// Creates an applet and calls, after SetDefaultValues, the InitView that fits the
        /// arguments (texts convert to int, then string, then object); then saves its state.
        /// </summary>
        public static Result Open(string moniker, AppletContext parent, string callback, object[] args, string hostPage,
            string signature = null, bool fromText = false, string initMethod = "InitView")
        {
            AppletContext ctx;
            lock (Contexts)
            {
                ctx = new AppletContext { Id = ++s_NextId, Moniker = moniker, Parent = parent, CallbackName = callback, HostPage = hostPage };
                Contexts[ctx.Id] = ctx;
            }
            VisualApplet applet = Instantiate(ctx);
            Result result = applet.SetDefaultValues();
            object[] converted;
            AppletRequest.Current.Opened = ctx;
            MethodInfo init = ChooseMethod(applet.GetType(), initMethod, args ?? new object[0], signature, fromText, out converted);
            if (init == null) throw new InvalidOperationException("No " + initMethod + " of " + moniker + " takes these arguments");
            result += (Result)init.Invoke(applet, converted);
            if (!ctx.Closed) applet.SaveStateSettings(false);
            if (ctx.ViewUrl == null) Contexts.Remove(ctx.Id);
            return result;
        }

        private static int Rank(Type t)
        {
            return t == typeof(object) ? 2 : t == typeof(string) ? 1 : 0;
        }

        private static bool TryConvert(object arg, Type type, bool fromText, out object converted)
        {
            converted = arg;
            if (arg == null) return !type.IsValueType;
            if (type.IsInstanceOfType(arg)) return true;
            if (fromText && arg is string && type == typeof(int))
            {
                int i;
                bool ok = int.TryParse(((string)arg).Trim(), out i);
                converted = i;
                return ok;
            }
            return false;
        }

        public static MethodInfo ChooseMethod(Type type, string name, object[] args, string signature, bool fromText, out object[] converted)
        {
            converted = null;
            IEnumerable<MethodInfo> candidates = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (!string.IsNullOrEmpty(signature))
                candidates = candidates.Where(m => string.Join(",", m.GetParameters().Select(p => p.ParameterType.Name)) == signature);
            foreach (MethodInfo m in candidates.OrderBy(m => m.GetParameters().Sum(p => Rank(p.ParameterType))))
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] values = new object[args.Length];
                bool ok = true;
                for (int i = 0; i < args.Length && ok; i++)
                    ok = TryConvert(args[i], ps[i].ParameterType, fromText, out values[i]);
                if (ok)
                {
                    converted = values;
                    return m;
                }
            }
            return null;
        }

        /// <summary>Closes an applet and returns to its caller, whose callback gets the values.</summary>
        public static void Close(VisualApplet applet, object[] values)
        {
            AppletContext ctx = applet.Context;
            applet.CleanUpStateSettings();
            ctx.Closed = true;
            Contexts.Remove(ctx.Id);
            AppletContext parent = ctx.Parent;
            if (parent != null && Contexts.ContainsKey(parent.Id))
            {
                parent.ReturnPending = true;
                parent.ReturnCallback = ctx.CallbackName;
                parent.ReturnValues = values;
                AppletRequest.Current.Navigate(parent);
            }
            else
            {
                AppletRequest.Current.NavigateTo = null;
                AppletRequest.Current.NavigateUrl = PagePath + "/Default.aspx";
            }
        }

        #region Page lifecycle
        public static void Attach(Welririx.UI.Web.Controls.Page page)
        {
            AppletRequest req = AppletRequest.Current;
            List<PageCommand> carried = page.Session["__wmessages"] as List<PageCommand>;
            if (carried != null)
            {
                req.Messages.InsertRange(0, carried);
                page.Session.Remove("__wmessages");
            }
            int id;
            AppletContext ctx;
            if (!int.TryParse(page.Request["__wctx"] ?? page.Request.QueryString["ctx"], out id) || !Contexts.TryGetValue(id, out ctx))
                return;
            req.PageContext = ctx;
            page.ClientScript.RegisterHiddenField("__wctx", id.ToString());
            VisualApplet applet = Instantiate(ctx);
            applet.Page = page;
            req.Applet = applet;
            applet.RetrieveStateSettings();
        }

        /// <summary>The applet of this request's page.</summary>
        public static VisualApplet CurrentApplet
        {
            get { return AppletRequest.Current.Applet; }
        }

        /// <summary>
        /// First showing: InitialLoad, then the bound controls from the components. Return from a
        /// child: the page as it was left, then the caller's callback. Post: controls to components.
        /// </summary>
        public static void Load(Welririx.UI.Web.Controls.Page page)
        {
            VisualApplet applet = AppletRequest.Current.Applet;
            if (applet == null) return;
            AppletContext ctx = applet.Context;
            if (page.IsPostBack)
            {
                PostBoundControls(applet);
            }
            else if (ctx.ReturnPending)
            {
                ctx.ReturnPending = false;
                if (string.Equals(ctx.SnapshotPath, page.Request.Path, StringComparison.OrdinalIgnoreCase))
                    foreach (IValueControl c in All<IValueControl>(page))
                    {
                        object snapshot;
                        if (ctx.Snapshot.TryGetValue(c.UniqueID, out snapshot) && snapshot != null) c.LoadSnapshot(snapshot);
                    }
                foreach (var v in ctx.PendingValues) applet.SetControlValue(v.Key, v.Value);
                ctx.PendingValues.Clear();
                if (ctx.ReturnCallback != null)
                {
                    MethodInfo callback = applet.GetType().GetMethod(ctx.ReturnCallback, BindingFlags.Public | BindingFlags.Instance);
                    Show((Result)callback.Invoke(applet, new object[] { ctx.ReturnValues ?? new object[0] }));
                }
            }
            else
            {
                Show(applet.InitialLoad());
                FillBoundControls(applet);
            }
        }

        private static void Show(Result result)
        {
            if (result != null && !result.IsSuccess && !string.IsNullOrEmpty(result.Message))
                AppletRequest.Current.Messages.Add(new CmdMessageBox(result.Message));
        }

        public static void RunRule(Welririx.UI.Web.Controls.Page page, string rule, string sourceId, object[] args)
        {
            AppletRequest req = AppletRequest.Current;
            if (req.Applet == null) return;
            req.SourceID = sourceId;
            object[] converted;
            MethodInfo method = ChooseMethod(req.Applet.GetType(), rule, args, null, true, out converted);
            if (method == null)
            {
                method = req.Applet.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).First(m => m.Name == rule);
                converted = method.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            }
            Show((Result)method.Invoke(req.Applet, converted));
        }

        public static void Finish(Welririx.UI.Web.Controls.Page page)
        {
            AppletRequest req = AppletRequest.Current;
            VisualApplet applet = req.Applet;
            if (applet != null && !applet.Context.Closed)
            {
                applet.SaveStateSettings(false);
                applet.Context.SnapshotPath = page.Request.Path;
                applet.Context.Snapshot = All<IValueControl>(page).ToDictionary(c => c.UniqueID, c => c.SaveSnapshot());
            }
            Redirect(page.Response, page.Session);
        }

        /// <summary>Goes to the page of the applet that was navigated to, carrying the messages.</summary>
        public static void Redirect(HttpResponse response, HttpSessionState session)
        {
            AppletRequest req = AppletRequest.Current;
            string url = req.NavigateTo != null ? UrlOf(req.NavigateTo) : req.NavigateUrl;
            if (url == null) return;
            if (req.Messages.Count > 0) session["__wmessages"] = req.Messages.ToList();
            req.Redirected = true;
            response.Redirect(url, false);
            HttpContext.Current.ApplicationInstance.CompleteRequest();
        }
        #endregion

        #region Controls
        public static IEnumerable<T> All<T>(Control root)
        {
            if (root == null) yield break;
            foreach (Control c in root.Controls)
            {
                if (c is T) yield return (T)(object)c;
                if (c is AssetControl) continue;
                foreach (T inner in All<T>(c)) yield return inner;
            }
        }

        public static Control Find(Control root, string id, bool containing)
        {
            foreach (Control c in All<Control>(root))
            {
                if (c.ID == null) continue;
                if (containing ? c.ID.Contains(id) : (c.ID == id || c.UniqueID == id)) return c;
            }
            return null;
        }

        /// <summary>The controls bound to a component of the applet, with that component and the property path.</summary>
        private static IEnumerable<Tuple<IValueControl, IComponent, string>> Bound(VisualApplet applet)
        {
            foreach (IValueControl c in All<IValueControl>(applet.Page).ToList())
            {
                int dot = string.IsNullOrEmpty(c.Property) ? -1 : c.Property.IndexOf('.');
                IComponent comp = dot < 0 ? null : applet.CompList.GetByID(c.Property.Substring(0, dot));
                if (comp != null) yield return Tuple.Create(c, comp, c.Property.Substring(dot + 1));
            }
        }

        public static void FillBoundControls(VisualApplet applet)
        {
            foreach (var b in Bound(applet))
            {
                object value = b.Item2.GetProperty(b.Item3);
                if (b.Item1 is AssetControl) ((AssetControl)b.Item1).Fill((IComponent)value);
                else b.Item1.SetValue(value);
            }
        }

        private static void PostBoundControls(VisualApplet applet)
        {
            foreach (var b in Bound(applet))
            {
                if (b.Item1 is AssetControl) ((AssetControl)b.Item1).Post((IComponent)b.Item2.GetProperty(b.Item3));
                else if (!(b.Item1 is Welririx.UI.Web.Controls.Label) && !(b.Item1 is Grid) && (!(b.Item1 is EditBox) || ((EditBox)b.Item1).IsValidValue()))
                    b.Item2.SetProperty(b.Item3, b.Item1.GetValue());
            }
        }
        #endregion
    }

    /// <summary>Start: opens an applet by moniker with text arguments a0, a1, ... (sig picks the InitView).</summary>
    public class OpenAppletHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            List<object> args = new List<object>();
            for (int i = 0; context.Request["a" + i] != null; i++) args.Add(context.Request["a" + i]);
            Result result = AppletHost.Open(context.Request["moniker"], null, null, args.ToArray(), null, context.Request["sig"], true);
            AppletRequest req = AppletRequest.Current;
            if (!result.IsSuccess && !string.IsNullOrEmpty(result.Message)) req.Messages.Add(new CmdMessageBox(result.Message));
            if (req.NavigateTo == null && req.NavigateUrl == null) req.NavigateUrl = AppletHost.PagePath + "/Default.aspx";
            AppletHost.Redirect(context.Response, context.Session);
        }
    }

    /// <summary>A page built in code: a form and the applet's content.</summary>
    public abstract class CodePage : Welririx.UI.Web.Controls.Page, IRequiresSessionState
    {
        protected HtmlForm PageForm { get; private set; }

        protected override void OnInit(EventArgs e)
        {
            Controls.Add(new LiteralControl("<!DOCTYPE html><html><head><title>" + HttpUtility.HtmlEncode(GetType().Name) + "</title></head><body>"));
            PageForm = new HtmlForm { ID = "form1" };
            Controls.Add(PageForm);
            Controls.Add(new LiteralControl("</body></html>"));
            base.OnInit(e);
            BuildContent();
        }

        protected abstract void BuildContent();
    }

    /// <summary>Shows the user control (.ascx) of an applet, such as a search.</summary>
    public class ContainerPage : CodePage
    {
        private string m_View;

        public override string ViewPage { get { return m_View == null ? base.ViewPage : System.IO.Path.GetFileName(m_View); } }

        protected override void BuildContent()
        {
            VisualApplet applet = AppletHost.CurrentApplet;
            if (applet == null) return;
            m_View = applet.Context.ViewUrl;
            PageForm.Controls.Add(LoadControl(m_View));
        }
    }

    /// <summary>The system popup: an entity's values; a pick goes into the control that asked.</summary>
    public class SystemPopupPage : CodePage
    {
        protected override void BuildContent()
        {
            HeaderTitle = "Select a value";
            SystemPopupApplet applet = AppletHost.CurrentApplet as SystemPopupApplet;
            if (applet == null) return;
            foreach (string value in applet.Values())
            {
                WebControls.LinkButton pick = new WebControls.LinkButton { ID = "pick" + PageForm.Controls.Count, Text = HttpUtility.HtmlEncode(value), CommandArgument = value };
                pick.Click += (s, e) => RunRule("OnPick", pick.ID, ((WebControls.LinkButton)s).CommandArgument);
                PageForm.Controls.Add(pick);
                PageForm.Controls.Add(new LiteralControl("<br/>"));
            }
        }
    }
}

namespace Welririx.UI.Web
{
    /// <summary>
    /// The task manager's configuration page: hosts a task applet's user control, validates it and
    /// shows its TaskConfig XML, and reopens the applet from XML through any InitViewEx form.
    /// </summary>
    public class TaskConfigPage : CodePage
    {
        private readonly UserControlContainer m_Container = new UserControlContainer { ID = "ucc" };
        private readonly WebControls.TextBox m_Config = new WebControls.TextBox { ID = "tbConfig", TextMode = WebControls.TextBoxMode.MultiLine, Rows = 12, Columns = 80 };
        private readonly WebControls.TextBox m_Source = new WebControls.TextBox { ID = "tbSource" };
        private readonly WebControls.DropDownList m_Form = new WebControls.DropDownList { ID = "ddForm" };
        private string m_Moniker;

        protected override void BuildContent()
        {
            HeaderTitle = "Task Configuration";
            VisualApplet applet = AppletHost.CurrentApplet;
            m_Moniker = applet == null ? Request.QueryString["moniker"] : applet.Context.Moniker;
            if (applet == null && m_Moniker != null)
                Open(new object[] { "", m_Container });
            PageForm.Controls.Add(m_Container);
            if (applet != null) m_Container.Controls.Add(LoadControl(applet.Context.ViewUrl));
            WebControls.Button validate = new WebControls.Button { ID = "btnValidate", Text = "Validate" };
            validate.Click += delegate { Validate(); };
            WebControls.Button reopen = new WebControls.Button { ID = "btnReopen", Text = "Reopen" };
            reopen.Click += delegate { Reopen(); };
            foreach (string form in new[] { "key, container", "key, container, source", "key, id, config", "key, id, config, source", "key, id, config, task key" })
                m_Form.Items.Add(form);
            foreach (Control c in new Control[] { new LiteralControl("<p>"), validate, new LiteralControl("</p><p>Task configuration XML<br/>"), m_Config,
                new LiteralControl("</p><p>Reopen with InitViewEx("), m_Form, new LiteralControl(") inspection source "), m_Source, reopen, new LiteralControl("</p>") })
                PageForm.Controls.Add(c);
        }

        private void Open(object[] args)
        {
            AppletHost.Open(m_Moniker, null, null, args, AppletHost.PagePath + "/TaskConfig.axd", null, false, "InitViewEx");
            AppletRequest.Current.Navigate(AppletRequest.Current.Opened);
        }

        private new void Validate()
        {
            Welririx.Core.BatchProcessing.ITaskApplet task = AppletHost.CurrentApplet as Welririx.Core.BatchProcessing.ITaskApplet;
            if (task == null) return;
            if (task.OnValidate().IsSuccess)
                m_Config.Text = task.TaskConfig;
            else
                AddCommand(new CmdMessageBox("The task condition is not valid."));
        }

        private void Reopen()
        {
            string xml = m_Config.Text.Trim();
            string source = m_Source.Text.Trim();
            switch (m_Form.SelectedIndex)
            {
                case 0: Open(new object[] { xml, m_Container }); break;
                case 1: Open(new object[] { xml, m_Container, source }); break;
                case 2: Open(new object[] { null, m_Container.UniqueID, xml }); break;
                case 3: Open(new object[] { null, m_Container.UniqueID, xml, source }); break;
                default: Open(new object[] { null, m_Container.UniqueID, xml, 0 }); break;
            }
        }
    }
}
