// Stand-in for the web server that hosts the ASP.NET application (IIS or xsp). It does what the
// server does before a page runs, and no more: it prepares the app domain for System.Web, builds
// HttpContext.Current for a GET or a url-encoded POST with a session, and builds the HtmlHelper
// that an MVC view holds. It serves no pages.
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;

namespace Utopia.Stubs
{
    public static class WebServer
    {
        private static readonly string AppPath = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Gives the app domain the application paths that the server sets before System.Web is
        /// first touched; without them its configuration system fails outside a server.
        /// </summary>
        static WebServer()
        {
            AppDomain.CurrentDomain.SetData(".appPath", AppPath);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
        }

        /// <summary>
        /// Call before anything else of System.Web runs.
        /// </summary>
        public static void Prepare()
        {
        }

        /// <summary>
        /// Makes HttpContext.Current a GET of the page with the query string, with a session.
        /// </summary>
        public static HttpContext Get(string page, string query = "", string referrer = null)
        {
            return Begin(new Request("GET", page, query, "", referrer));
        }

        /// <summary>
        /// Makes HttpContext.Current a POST of the url-encoded form to the page, with a session.
        /// </summary>
        public static HttpContext Post(string page, string form)
        {
            return Begin(new Request("POST", page, "", form, null));
        }

        /// <summary>
        /// Ends the current request, so code runs as it does outside one.
        /// </summary>
        public static void End()
        {
            HttpContext.Current = null;
        }

        /// <summary>
        /// The HtmlHelper of a view of the model, inside the current request (a GET of / when there
        /// is none), with client validation and unobtrusive JavaScript on as MVC's default
        /// web.config sets them.
        /// </summary>
        public static HtmlHelper<TModel> Html<TModel>(TModel model)
        {
            var context = new HttpContextWrapper(HttpContext.Current ?? Get("/"));
            var view = new View(new ViewDataDictionary<TModel>(model));
            var controllerContext = new ControllerContext(new RequestContext(context, new RouteData()), new Controller());
            var viewContext = new ViewContext(controllerContext, view, view.ViewData, new TempDataDictionary(), new StringWriter())
            {
                ClientValidationEnabled = true,
                UnobtrusiveJavaScriptEnabled = true
            };
            return new HtmlHelper<TModel>(viewContext, view);
        }

        private static HttpContext Begin(HttpWorkerRequest request)
        {
            var context = new HttpContext(request);
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(
                Guid.NewGuid().ToString("N"), new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
                20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            return context;
        }

        /// <summary>
        /// One request as the server received it from a browser on this machine.
        /// </summary>
        private class Request : SimpleWorkerRequest
        {
            private readonly string _verb;
            private readonly byte[] _body;
            private readonly string _referrer;

            public Request(string verb, string page, string query, string form, string referrer)
                : base("/", AppPath, page.TrimStart('/'), query, new StringWriter())
            {
                _verb = verb;
                _body = Encoding.ASCII.GetBytes(form);
                _referrer = referrer;
            }

            public override string GetHttpVerbName()
            {
                return _verb;
            }

            public override string GetKnownRequestHeader(int index)
            {
                switch (index)
                {
                    case HeaderContentType:
                        return _body.Length > 0 ? "application/x-www-form-urlencoded" : null;
                    case HeaderContentLength:
                        return _body.Length.ToString();
                    case HeaderUserAgent:
                        return "Mozilla/5.0 (X11; Linux x86_64)";
                    case HeaderReferer:
                        return _referrer;
                    default:
                        return base.GetKnownRequestHeader(index);
                }
            }

            public override byte[] GetPreloadedEntityBody()
            {
                return _body;
            }

            public override bool IsEntireEntityBodyIsPreloaded()
            {
                return true;
            }

            public override int ReadEntityBody(byte[] buffer, int size)
            {
                return 0;
            }

            public override string MapPath(string virtualPath)
            {
                return AppPath;
            }
        }

        /// <summary>
        /// The view and its data, as the view engine would hand them to the page.
        /// </summary>
        private class View : IView, IViewDataContainer
        {
            public View(ViewDataDictionary viewData)
            {
                ViewData = viewData;
            }

            public ViewDataDictionary ViewData { get; set; }

            public void Render(ViewContext viewContext, TextWriter writer)
            {
            }
        }

        private class Controller : ControllerBase
        {
            protected override void ExecuteCore()
            {
            }
        }
    }
}
