/*
 * Admin page that deletes one comment when it is opened with action=del and a nonzero id. It then
 * alerts the result and sends the browser back. On a first (non-postback) load it takes the
 * referrer, or Commentmanage.aspx when there is none, as the return address. It checks the
 * "haodel" permission through Mvc_adminjbbll.Verifi and then calls E_pingbll.Delping. Only a
 * return value of 1 counts as success.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    /// <summary>
    /// 评论内容页
    /// </summary>
    public class Commentp : System.Web.UI.Page
    {
        protected Literal Literal1;

        public Admin Master
        {
            get { return (Admin)base.Master; }
        }

        public int typeid;


        protected void Page_Load(object sender, EventArgs e)
        {
            Webd();

            // Set on every request, postbacks included, because it runs before the IsPostBack
            // check.
            typeid = E_settingbll.Sitesetting.E_type;

            if (!IsPostBack)
            {
                string myaction = "";
                if (Request.QueryString["action"] != null)
                { myaction = Request.QueryString["action"].ToString(); }

                string urlreferrer = "Commentmanage.aspx";
                if (Request.UrlReferrer != null)
                {
                    urlreferrer = Request.UrlReferrer.ToString();
                }

                int getid = 0;
                if (Request.QueryString["id"] != null)
                { getid = int.Parse(Request.QueryString["id"].ToString()); }

                if (myaction == "del" && getid != 0)
                {
                    Mvc_adminjbbll.Verifi("haodel", "Commentmanage.aspx");

                    E_pingbll bll = new E_pingbll();
                    int result = bll.Delping(getid);
                    if (result == 1)
                    {
                        // JavaScriptStringEncode escapes quotes and other special characters so
                        // the referrer stays inside the single-quoted script string.
                        Response.Write("<script>alert('评论删除成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(urlreferrer) + "';</script>");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("<script>alert('评论没有删除成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(urlreferrer) + "';</script>");
                        Response.End();
                    }
                }

            }

        }

        /// <summary>
        ///返回网站根目录
        /// </summary>
        /// <returns></returns>
        protected string Webd()
        {
            return Fun.Webdirectory;
        }


        
    }
}
