/*
 * Renders a back link whose target is the from query value when Fun.Islocalurl accepts it, and an
 * empty href otherwise.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mvcbll;

using Mvccom;

namespace Obvavo.admin
{
public class Noright : System.Web.UI.Page
{
    protected Literal Literal1;

    public Admin Master {
        get { return ((Admin)base.Master); }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        string fromurl = "";
        if (Request.QueryString["from"] != null && FeiShareLibrary.Fun.Islocalurl(Request.QueryString["from"].ToString()))
        {
            fromurl=Request.QueryString["from"].ToString();
        }
        // The URL is attribute-encoded because it sits inside a double-quoted href.
        Literal1.Text = "<a href=\"" + HttpUtility.HtmlAttributeEncode(fromurl) + "\"  style=\"color:#ff6633;font-size:14px;\" >返回</a>";
    }
}
}
