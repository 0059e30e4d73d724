using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.Data.SqlClient;

using Mvccom;
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.admin
{
    /// <summary>
    /// Adds one friendly link through E_linkbll, then returns to the page the admin came from.
    /// </summary>
    public class Linkadd : System.Web.UI.Page
    {
        #region 变量层
        public int typeid = 0;
        #endregion

        #region 控件
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.TextBox linkname_txt;
        protected System.Web.UI.WebControls.DropDownList linktype_txt;
        protected Obvavo.admin.controls.Upallfiles linklogo_txt;
        protected System.Web.UI.WebControls.TextBox linkurl_txt;
        protected System.Web.UI.WebControls.DropDownList linkpage_txt;
        protected System.Web.UI.WebControls.HiddenField action_txt;
        protected System.Web.UI.WebControls.HiddenField id_txt;
        protected System.Web.UI.WebControls.HiddenField fromrefer;
        protected System.Web.UI.WebControls.Button Save;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        #endregion

        #region 属性处理

        /// <summary>
        /// 获取当前MasterPage对象
        /// </summary>
        public Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Keeps the output cache from emitting a "Vary: *" header for this page.
            Response.Cache.SetOmitVaryStar(true);


            //指定默认上传路径，及相关验证
            string Webd = this.Webd();
            // Upload settings are applied on every request, postbacks included, so the control has
            // them when Savetoserver reads its Map.
            this.linklogo_txt.Webd = Webd;
            this.linklogo_txt.Upid = "adfile";
            this.linklogo_txt.Extname = "swf";

            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;


            //非回发页面
            if (!IsPostBack)
            {
                //设置最后一次访问的URL
                string fromurlrefer = "Linksmanage.aspx";
                // Captured only on the first render and kept in a hidden field, because on
                // postback the referrer would be this page itself.
                if (Request.UrlReferrer != null)
                {
                    fromurlrefer = Request.UrlReferrer.ToString();
                }
                this.fromrefer.Value = fromurlrefer;

                //分析QueryString信息
                if (Request.QueryString["action"] != null)
                {

                    Request.QueryString["action"].ToString();

                }



                this.Literal1.Text = "友情链接添加";


                //绑定数据
                this.Showdata();

            }


        }
        //绑定数据
        protected void Showdata()
        {
        }

        #region 交互
        //开始保存数据
        protected void Save_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd");
            this.Savetoserver(0);
        }

        //友情链接增加
        private void Savetoserver(int type)
        {
            string name = linkname_txt.Text;
            string url = linkurl_txt.Text;
            string pic = linklogo_txt.Map;
            // The drop-down values go through Fun.Toint rather than int.Parse.
            int linktype = FeiShareLibrary.Fun.Toint(linktype_txt.SelectedValue);
            int linkpage = FeiShareLibrary.Fun.Toint(linkpage_txt.SelectedValue);

            string strsuccess = "";



            Mvcbll.E_linkbll linkbll = new Mvcbll.E_linkbll();

            strsuccess = "友情链接保存成功!";
            linkbll.Insert(name, url, pic,linktype,linkpage);

            string urlinfo = "";
            urlinfo = this.fromrefer.Value;
            if (urlinfo == "")
            {
                // An empty return field reopens this page for another entry.
                urlinfo = "Linkadd.aspx";
            }

            // Only the return URL is encoded; the alert text is a fixed literal.
            Response.Write("<script>alert('" + strsuccess + "');this.location.href='" + HttpUtility.JavaScriptStringEncode(urlinfo) + "';</script>");


        }


        #endregion


        #region 通用函数

        /// <summary>
        /// 获取文件上传路径
        /// </summary>
        /// <returns></returns>
        protected string Webd()
        {
            return FeiShareLibrary.Fun.Webdirectory;
        }

        #endregion

    }
}
