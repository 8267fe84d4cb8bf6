/*
 * Hands out the fluent control builders that views reach through the Utopia extension on
 * HtmlHelper. Each method returns a new control bound to the same view helper, so one factory can
 * produce many independent controls. Each control keeps its own state and renders when the view
 * writes it as an IHtmlString.
 */
using System.Web.Mvc;
using Utopia.Web.Mvc.Controls.JqGrid;
using Utopia.Web.Mvc.Controls.QikTab;

namespace Utopia.Web.Mvc.Controls
{
    public class ControlFactory<TModel>
    {
        protected HtmlHelper<TModel> HtmlHelper { get; set; }

        public ControlFactory(HtmlHelper<TModel> htmlHelper)
        {
            HtmlHelper = htmlHelper;
        }

        #region Simple Methods
        public DropDownList<TModel> DropDownList()
        {
            return new DropDownList<TModel>(HtmlHelper);
        }

        public Hidden<TModel> Hidden()
        {
            return new Hidden<TModel>(HtmlHelper);
        }

        public Image<TModel> Image()
        {
            return new Image<TModel>(HtmlHelper);
        }

        public JqGrid<TModel> JqGrid(string id)
        {
            // The id is set at creation because Pager and the rendered table, pager and script ids
            // are all built from Attributes["id"].
            return new JqGrid<TModel>(HtmlHelper).Id(id);
        }

        public Label<TModel> Label()
        {
            return new Label<TModel>(HtmlHelper);
        }

        public Password<TModel> Password()
        {
            return new Password<TModel>(HtmlHelper);
        }

        public QikTab<TModel> QikTab()
        {
            return new QikTab<TModel>(HtmlHelper);
        }

        public TextBox<TModel> TextBox()
        {
            return new TextBox<TModel>(HtmlHelper);
        }

        public ValidationMessage<TModel> ValidationMessage()
        {
            return new ValidationMessage<TModel>(HtmlHelper);
        }
        #endregion
    }
}
