using System;
using System.Data;
using Mvcbll;
using FeiShareLibrary;
using System.Data.SqlClient;

namespace Obvavo.admin
{
    /// <summary>
    /// Admin page that shows one ad by its id for editing, or deletes it when action=del. Every
    /// request passes Verifi("haosee") first; deleting and saving each pass a further check.
    /// </summary>
    public class ADedit : System.Web.UI.Page
    {
        #region 控件
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.TextBox adtitle_txt;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox addes_txt;
        protected System.Web.UI.WebControls.DropDownList typeid_txt;
        protected System.Web.UI.WebControls.Literal typedes_txt;
        protected System.Web.UI.WebControls.TextBox adwidth_txt;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.CompareValidator comparevalidator2;
        protected System.Web.UI.WebControls.TextBox adheight_txt;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected System.Web.UI.WebControls.CompareValidator comparevalidator1;
        protected System.Web.UI.WebControls.TextBox adlink_txt;
        protected Obvavo.admin.controls.Upsmall Upsmall1;
        protected System.Web.UI.WebControls.HiddenField action_txt;
        protected System.Web.UI.WebControls.HiddenField id_txt;
        protected System.Web.UI.WebControls.Button Add;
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

        //页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so Edit_Click never runs unless this has
            // already been called.
            Mvcbll.Mvc_adminjbbll.Verifi("haosee");

            //指定默认上传路径，及相关验证
            string Webd = this.Webd();
            // Set on every request, not only the first load, so a postback upload uses the same
            // directory and the "swf" extension.
            this.Upsmall1.Webd = Webd;
            this.Upsmall1.Extname = "swf";

            //非回发页面
            if (!IsPostBack)
            {
                // The button submits only when checkform() returns true, so client-side checks can
                // cancel the postback.
                this.Add.Attributes.Add("onclick", "return checkform();");


                //分析QueryString信息
                string actioncode = "";
                if (Request.QueryString["action"] != null)
                {
                    actioncode = Request.QueryString["action"].ToString();
                }

                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    // A missing id stays 0, which skips the delete branch; an id that is not an
                    // integer throws here.
                    id = Int32.Parse(Request.QueryString["id"].ToString());
                }

                //数据表操作
                string thesql = "";
                //执行删除操作           
                if (actioncode == "del" && id != 0)
                {
                    // The second argument is passed only on the delete path.
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "ADmanage.aspx");
                    Mvcbll.Mvc_adbll banner = new Mvcbll.Mvc_adbll();
                    banner.Del(id);
                    Response.Write("<script>alert('广告删除成功！');this.location.href='ADmanage.aspx';</script>");
                    // Response.End stops the page here, so after a delete the edit form is neither
                    // bound nor rendered.
                    Response.End();
                }

                //修改，不同的只是多选框需要绑定

                this.Literal1.Text = "广告修改";
                thesql = "select id,classname from mvc_adtype order by sortid   ";

                //绑定广告栏目信息
                SqlDataReader myreader = FeiShareLibrary.DB.DataReader(thesql);
                // The finally closes the reader even when binding throws, so the connection is not
                // held open.
                try
                {
                    this.typeid_txt.DataSource = myreader;
                    this.typeid_txt.DataValueField = "id";
                    this.typeid_txt.DataTextField = "classname";
                    this.typeid_txt.DataBind();
                    // Inserted after DataBind, because binding replaces the list items; its empty
                    // value stands for no type chosen.
                    this.typeid_txt.Items.Insert(0, new System.Web.UI.WebControls.ListItem("请选择", ""));
                }
                finally
                {
                    myreader.Close();
                    myreader.Dispose();
                }


                //绑定数据
                Showdata(id);
            }


        }
        //绑定数据
        protected void Showdata(int id)
        {
            // The left join still returns the ad when its type row is gone; adwidth2 and adheight2
            // are then empty and the hint reads "（宽：px，高：px）".
            string thesql = "select a.typeid,a.adtitle,a.adlink,a.adfile,a.adwidth,a.adheight,a.addes,b.classname,b.classen,b.adwidth as adwidth2,b.adheight as adheight2 from mvc_ad a left join  mvc_adtype b on a.typeid=b.id where a.id=@id ";
            SqlParameter[] parameters = {
				new SqlParameter("@id", SqlDbType.Int, 4)};
            parameters[0].Value = id;

            SqlDataReader sqlreader = FeiShareLibrary.DB.DataReader(thesql, parameters);

            // With no matching row the fields stay empty and id_txt is never set.
            if (sqlreader.Read())
            {
                this.id_txt.Value = id.ToString();
                this.Upsmall1.Picsmall = sqlreader["adfile"].ToString();
                this.adtitle_txt.Text = sqlreader["adtitle"].ToString();
                this.adlink_txt.Text = sqlreader["adlink"].ToString();
                this.adwidth_txt.Text = sqlreader["adwidth"].ToString();
                this.adheight_txt.Text = sqlreader["adheight"].ToString();
                this.addes_txt.Text = sqlreader["addes"].ToString();
                this.typedes_txt.Text = "（宽：" + sqlreader["adwidth2"].ToString() + "px，高：" + sqlreader["adheight2"].ToString() + "px）";
                try
                {
                    // A typeid with no matching item throws, and the catch covers that. A null
                    // typeid becomes "", which matches the "请选择" item instead.
                    this.typeid_txt.SelectedValue = sqlreader["typeid"].ToString();
                }
                catch
                {
                    this.typeid_txt.SelectedValue = null;

                }

            }

            sqlreader.Close();
            sqlreader.Dispose();
        }

        //修改事件
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit");

            //获取表单信息
            int id = FeiShareLibrary.Fun.Toint(id_txt.Value);

            string title = adtitle_txt.Text;
            int typeid = FeiShareLibrary.Fun.Toint(typeid_txt.SelectedValue);
            string thefile = Upsmall1.Picsmall;
            string adlink = adlink_txt.Text;
            int adwidth = 0;
            adwidth = FeiShareLibrary.Fun.Toint(adwidth_txt.Text);

            int adheight = 0;
            adheight = FeiShareLibrary.Fun.Toint(adheight_txt.Text);
            string addes = addes_txt.Text;


            Mvcbll.Mvc_adbll banner = new Mvcbll.Mvc_adbll();
            banner.Update(title, thefile, adlink, adwidth, adheight, addes, typeid, id);

            // There is no Response.End here, so the rest of the page still renders and the script
            // moves the browser to ADmanage.aspx.
            Response.Write("<script>alert('广告修改成功！');this.location.href='ADmanage.aspx';</script>");

        }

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
