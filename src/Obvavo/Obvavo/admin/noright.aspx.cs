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
        Uri back;
        if (Request.QueryString["from"] != null && Uri.TryCreate(Request.Url, Request.QueryString["from"].ToString(), out back) && back.Host == Request.Url.Host)
        {
            fromurl=Request.QueryString["from"].ToString();
        }
        Literal1.Text = "<a href=\"" + HttpUtility.HtmlAttributeEncode(fromurl) + "\"  style=\"color:#ff6633;font-size:14px;\" >返回</a>";
    }
}
}
