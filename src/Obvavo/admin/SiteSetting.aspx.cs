/*
 * Shows and saves the site settings stored in the e_setting row with id 1. On the first load,
 * Showdata reads that row into the form controls. Edit_Click reads the controls back, packs ten
 * checkbox flags into one "name:value" string (mulattr) and passes everything to
 * E_settingbll.Update_admin. The hidden id_txt written by Showdata carries the row id to
 * Edit_Click. The page fields pwidth, pheight and mwidth start from E_settingbll.Sitesetting, and
 * both methods may overwrite them.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using Mvcbll;
using FeiShareLibrary;
namespace Obvavo.admin {
    public partial class SiteSetting : System.Web.UI.Page {
        /// <summary>
        /// These initializers run for each page instance, so every request starts from the
        /// Sitesetting values. Showdata replaces them with the row's values. On a postback Showdata
        /// does not run, so Edit_Click saves this initial mwidth unless ismobile is checked.
        /// </summary>
        public int pwidth = E_settingbll.Sitesetting.Pwidth;
        public int pheight = E_settingbll.Sitesetting.Pheight;
        public int mwidth = E_settingbll.Sitesetting.Mwidth;
        /// <summary>
        /// The cast throws InvalidCastException if the page's master page is not an Admin.
        /// </summary>
        public Admin Master {
            get { return (Admin)base.Master; }
        }

        /// <summary>
        /// Set from Sitesetting.E_type on every request, postbacks included, and never changed by
        /// the save.
        /// </summary>
        public int typeid;
        protected void Page_Load(object sender, EventArgs e) {
            typeid = E_settingbll.Sitesetting.E_type;
            // This setup runs before the IsPostBack check, so the upload control and both style
            // lists are configured on postbacks too. The two style lists read the same table and
            // differ only by Type 1 or 2.
            this.Upmappic1.Webd = Fun.Webdirectory;//图片上传组件
            this.Upmappic1.Width = "500";
            this.e_style_txt.TableValue = "e_moban";
            this.e_style_txt.Type = 1;
            this.m_style_txt.TableValue = "e_moban";
            this.m_style_txt.Type = 2;
            // Below product type 3 the CMS checkbox is hidden, and Edit_Click also refuses iscms
            // set to 1 in that case.
            if (Data.ProductType < 3) {
                this.iscms_txt.Visible = false;
            }
            // Filling the form only on the first request keeps the user's posted values from being
            // overwritten before Edit_Click reads them.
            if (!IsPostBack) {
                Literal1.Text = "网站设置修改";
                Showdata(1);
            }
        }
        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="id"></param>
        protected void Showdata(int id) {
            string sql = @" select sitename,sitedom,e_type,mwidth,e_style,m_style,logo,logotype,issort,icp,declaration,iscopy,copytype,isping,isshen,ismobile,isfee,pwidth,pheight,defaultpage,editor,qualitynum,mulattr from e_setting where id= @id ";
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@id", SqlDbType.Int)
            };
            parms[0].Value = id;
            SqlDataReader dr = DB.DataReader(sql, parms);
            string e_type = "", e_style = "", m_style = "", logotype = "", issort = "";
            string checkname = "issort", editor = "tinymce";
            if (dr.Read()) {
                // The site name shown comes from Data.Bkname, not from the sitename column the
                // query selects.
                this.sitename_txt.Text = Data.Bkname;
                sitedom_txt.Text = dr["sitedom"].ToString().Replace("http://", "");

                e_type = dr["e_type"].ToString();
                // Setting SelectedValue to a value missing from the list throws, and the catch
                // then clears the selection instead of failing the page. The same pattern repeats
                // for each list below.
                try {
                    this.e_type_txt.SelectedValue = e_type;
                } catch {
                    this.e_type_txt.SelectedValue = null;
                }

                e_style = dr["e_style"].ToString();
                // The template description is looked up from the stored style name whether or not
                // that name is in the list.
                this.mobandes_txt.Text = E_mobanbll.Classdes(e_style);
                try {
                    this.e_style_txt.SelectedValue = e_style;
                } catch {
                    this.e_style_txt.SelectedValue = null;
                }
                m_style = dr["m_style"].ToString();
                try {
                    this.m_style_txt.SelectedValue = m_style;
                } catch {
                    this.m_style_txt.SelectedValue = null;
                }
                Upmappic1.Map = dr["logo"].ToString();
                logotype = dr["logotype"].ToString();
                try {
                    this.logotype_txt.SelectedValue = logotype;
                } catch {
                    this.logotype_txt.SelectedValue = null;
                }
                editor = dr["editor"].ToString();
                try {
                    this.editor_txt.SelectedValue = editor;
                } catch {
                    this.editor_txt.SelectedValue = null;
                }
                // A bit column converts to "True" or "False". Any other text, including an empty
                // value, maps to "0". The script then checks the element "issort1" or "issort0",
                // keyed "issort" plus the value so it is registered once.
                issort = dr["issort"].ToString();
                if (issort == "True") {
                    issort = "1";
                } else {
                    issort = "0";
                }
                checkname = checkname + issort;
                Fun.script("document.getElementById(\"" + checkname + "\").checked = true;", this.Page,"issort" + issort);//日期排序
                Boolean iscopy = false;
                // Each flag column is converted with Convert.ToBoolean, so a stored 1 or true
                // checks the box.
                if (dr["iscopy"] == null) {
                    iscopy = false;
                } else {
                    iscopy = Convert.ToBoolean(dr["iscopy"]);
                }
                iscopy_txt.Checked = iscopy;
                icp_txt.Text = dr["icp"].ToString();
                declaration_txt.Text = dr["declaration"].ToString();

                Boolean isping = false;
                if (dr["isping"] == null) {
                    isping = false;
                } else {
                    isping = Convert.ToBoolean(dr["isping"]);
                }
                isping_txt.Checked = isping;
                Boolean isshen = false;
                if (dr["isshen"] == null) {
                    isshen = false;
                } else {
                    isshen = Convert.ToBoolean(dr["isshen"]);
                }
                isshen_txt.Checked = isshen;
                Boolean ismobile = false;
                if (dr["ismobile"] == null) {
                    ismobile = false;
                } else {
                    ismobile = Convert.ToBoolean(dr["ismobile"]);
                }
                ismobile_txt.Checked = ismobile;
                Boolean isfee = false;
                if (dr["isfee"] == null) {
                    isfee = false;
                } else {
                    isfee = Convert.ToBoolean(dr["isfee"]);
                }
                isfee_txt.Checked = isfee;
                // Parsed values go both into the page fields and into the text boxes, so the shown
                // and stored values match.
                mwidth = Fun.Toint(dr["mwidth"].ToString());
                pwidth = Fun.Toint(dr["pwidth"].ToString());
                pheight = Fun.Toint(dr["pheight"].ToString());
                pwidth_txt.Text = pwidth.ToString();
                pheight_txt.Text = pheight.ToString();
                mwidth_txt.Text = mwidth.ToString();
                defaultpage_txt.Text = dr["defaultpage"].ToString();
                qualitynum_txt.Text = dr["qualitynum"].ToString();

                // mulattr holds comma-separated "name:value" pairs. Entries without a colon and
                // unknown names are skipped, a later duplicate overrides an earlier one, and names
                // must match case exactly. For example, "ispage:1,isCC:0,foo" gives ispage 1, isCC
                // 0 and ignores "foo".
                string mulattr = dr["mulattr"].ToString();
                int ispage = 0;//点击扣费就翻页，点翻页才扣费
                int ismaster = 0;//主站地址控制不收费模式
                int isintime = 0;//是否将数据自动更新到新闻网站
                int iscms = 0;//是否为跨域CMS模式
                int isuserlogin = 0;//是否允许会员自助注册登陆
                int isuserstyle = 0;//是否允许会员查看和设置模板样式
                int isCC = 0;//是否使用抗CC采集模式
                int isNoAgent = 0;//是否启用反代理屏蔽模式
                int isAllowIP = 0;//是否启用IP访问控制
                int isdatesort = 0;//是否启用按时间进行排序

                string[] mulArray = mulattr.Split(new Char[] { ',' });
                foreach (string str in mulArray) {
                    string[] strArray = str.Split(new Char[] { ':' });
                    if (strArray.Length > 1) {
                        if (strArray[0] == "ispage") {
                            ispage = Fun.Toint(strArray[1]);
                        }
                        if (strArray[0] == "ismaster") {
                            ismaster = Fun.Toint(strArray[1]);
                        }
                        if (strArray[0] == "isintime") {
                            isintime = Fun.Toint(strArray[1]);
                        }
                        if (strArray[0] == "iscms") {
                            iscms = Fun.Toint(strArray[1]);
                        }
                        if (strArray[0] == "isuserlogin") {
                            isuserlogin = Fun.Toint(strArray[1]);
                        }
                        if (strArray[0] == "isuserstyle") {
                            isuserstyle = Fun.Toint(strArray[1]);
                        }
                        if (strArray[0] == "isCC") {
                            isCC = Fun.Toint(strArray[1]);
                        }
                        if (strArray[0] == "isNoAgent") {
                            isNoAgent = Fun.Toint(strArray[1]);
                        }
                        if (strArray[0] == "isAllowIP") {
                            isAllowIP = Fun.Toint(strArray[1]);
                        }
                        if (strArray[0] == "isdatesort") {
                            isdatesort = Fun.Toint(strArray[1]);
                        }
                    }
                }


                // Convert.ToBoolean on an int is true for any nonzero value, so "ispage:2" also
                // checks the box.
                Boolean ispagebool = Convert.ToBoolean(ispage);
                ispage_txt.Checked = ispagebool;
                Boolean ismasterbool = Convert.ToBoolean(ismaster);
                ismaster_txt.Checked = ismasterbool;
                Boolean isintimebool = Convert.ToBoolean(isintime);
                isintime_txt.Checked = isintimebool;
                Boolean iscmsbool = Convert.ToBoolean(iscms);
                iscms_txt.Checked = iscmsbool;
                Boolean isuserloginbool = Convert.ToBoolean(isuserlogin);
                isuserlogin_txt.Checked = isuserloginbool;
                Boolean isuserstylebool = Convert.ToBoolean(isuserstyle);
                isuserstyle_txt.Checked = isuserstylebool;
                Boolean isCCbool = Convert.ToBoolean(isCC);
                isCC_txt.Checked = isCCbool;
                Boolean isNoAgentbool = Convert.ToBoolean(isNoAgent);
                isNoAgent_txt.Checked = isNoAgentbool;
                Boolean isAllowIPbool = Convert.ToBoolean(isAllowIP);
                isAllowIP_txt.Checked = isAllowIPbool;
                Boolean isdatesortbool = Convert.ToBoolean(isdatesort);
                isdatesort_txt.Checked = isdatesortbool;
                // Edit_Click reads this hidden field back to know which row to update.
                id_txt.Value = id.ToString();

            }
            dr.Close();
            dr.Dispose();

        }
        /// <summary>
        /// 编辑
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e) {
            // The "adminedit" check runs before any form value is read or saved.
            Mvc_adminjbbll.Verifi("adminedit");
            int id = Fun.Toint(id_txt.Value);
            string sitename = Data.Bkname;
            string sitedom = Fun.haorep(sitedom_txt.Text.Trim().Replace("http://", ""));
            string e_type = e_type_txt.SelectedValue;
            // With no selection e_style is saved empty, while m_style falls back to "mobile".
            string e_style = "";
            if (e_style_txt.SelectedValue.Length > 0) {
                e_style = e_style_txt.SelectedValue;
            }
            string m_style = "mobile";
            if (m_style_txt.SelectedValue.Length > 0) {
                m_style = m_style_txt.SelectedValue;
            }
            string logo = Upmappic1.Map;
            string logotype = logotype_txt.SelectedValue;
            // The sort choice is read from the raw posted field issort_txt rather than from a
            // server control, matching the client-side radio that Showdata checks.
            string issort = Fun.haorep(Request.Form["issort_txt"].ToString());
            string icp = Fun.haorep(icp_txt.Text);
            string declaration = Fun.haorep(declaration_txt.Text);
            int iscopy = 1;
            // Convert.ToUInt16 of a bool gives 1 or 0, so the starting value assigned just above
            // is always replaced.
            iscopy = Convert.ToUInt16(iscopy_txt.Checked);
            // copytype has no control on this page and is saved as 0.
            int copytype = 0;
            int isping = 1;
            isping = Convert.ToUInt16(isping_txt.Checked);
            int isshen = 1;
            isshen = Convert.ToUInt16(isshen_txt.Checked);
            int ismobile = 1;
            ismobile = Convert.ToUInt16(ismobile_txt.Checked);
            int isfee = 0;
            isfee = Convert.ToUInt16(isfee_txt.Checked);
            // Response.End stops the request here, so no update runs when a lower product type
            // tries to enable fees.
            if (Data.ProductType < 3 && isfee == 1) {
                Response.Write("<script>alert('只有增强版以上才可使用收费功能！');this.location.href='SiteSetting.aspx';</script>");
                Response.End();
            }
            pwidth = Fun.Toint(pwidth_txt.Text);
            pheight = Fun.Toint(pheight_txt.Text);
            // The mobile width is taken from the form only when mobile is enabled. Otherwise the
            // value loaded at construction is saved.
            if (ismobile == 1) {
                mwidth = Fun.Toint(mwidth_txt.Text);
            }
            string defaultpage = defaultpage_txt.Text.Trim();
            string editor = editor_txt.SelectedValue;
            int qualitynum = Fun.Toint(qualitynum_txt.Text);
            int ispage = 0;//点击扣费就翻页，点翻页才扣费
            ispage = Convert.ToUInt16(ispage_txt.Checked);
            int ismaster = 0;//主站地址模式
            ismaster = Convert.ToUInt16(ismaster_txt.Checked);
            int isintime = 0;//是否将数据自动更新到新闻网站
            isintime = Convert.ToUInt16(isintime_txt.Checked);
            // Before enabling sync, a count query is run through DBIP. Its result is discarded,
            // and only whether it throws matters: any exception shows an alert and ends the
            // request without saving.
            if (isintime == 1) {
                string intimesql = " select count(*) from mvc_class ";
                try {
                    DBIP.ExecuteScalar(intimesql, null);
                } catch {
                    Response.Write("<script>alert('新闻网站连接字符串错误！请选配置好连接，再开启新闻网站数据同步功能！');this.location.href='SiteSetting.aspx';</script>");
                    Response.End();
                }
            }

            int iscms = 0;//是否为跨域CMS模式
            iscms = Convert.ToUInt16(iscms_txt.Checked);
            if (iscms == 1 && Data.ProductType < 3) {
                Response.Write("<script>alert('只有增强版以上才可使用跨域CMS数据同步功能！');this.location.href='SiteSetting.aspx';</script>");
                Response.End();
            }

            int isuserlogin = 0;//是否允许会员自助注册登陆
            isuserlogin = Convert.ToUInt16(isuserlogin_txt.Checked);
            int isuserstyle = 0;//是否允许会员查看和设置模板样式
            isuserstyle = Convert.ToUInt16(isuserstyle_txt.Checked);
            int isCC = 0;//是否使用抗CC采集模式
            isCC = Convert.ToUInt16(isCC_txt.Checked);
            int isNoAgent = 0;//是否启用反代理屏蔽模式
            isNoAgent = Convert.ToUInt16(isNoAgent_txt.Checked);
            int isAllowIP = 0;//是否启用IP访问控制
            isAllowIP = Convert.ToUInt16(isAllowIP_txt.Checked);
            int isdatesort = 0;//是否启用按时间进行排序
            isdatesort = Convert.ToUInt16(isdatesort_txt.Checked);
            // For example, checking only ispage and isCC gives
            // "ispage:1,ismaster:0,isintime:0,iscms:0,isuserlogin:0,isuserstyle:0,isCC:1,isNoAgent:0,isAllowIP:0,isdatesort:0".
            // The key names must match the ones Showdata parses, or a flag will read back as 0.
            string mulattr = "ispage:" + ispage + ",ismaster:" + ismaster + ",isintime:" + isintime + ",iscms:" + iscms
                + ",isuserlogin:" + isuserlogin + ",isuserstyle:" + isuserstyle + ",isCC:" + isCC + ",isNoAgent:"
                + isNoAgent + ",isAllowIP:" + isAllowIP + ",isdatesort:" + isdatesort + "";
            E_settingbll bll = new E_settingbll();
            // e_type, logotype and issort are posted as strings and converted with Fun.Toint here,
            // so a non-numeric value is saved as whatever Toint returns.
            bll.Update_admin(sitename, sitedom, Fun.Toint(e_type), mwidth, e_style, m_style, logo
                , Fun.Toint(logotype), Fun.Toint(issort), icp, declaration, iscopy, copytype, isping, isshen, ismobile, isfee, pwidth, pheight, defaultpage
                , editor, qualitynum, mulattr, id);
            // The form is not reloaded after saving. Either choice sends the browser to a new
            // page, and returning to SiteSetting.aspx runs Showdata again on the stored row.
            Response.Write("<script>if (confirm('修改成功！要重启应用程序才能生效，是否确定重启?')){this.location.href='ResetApplication.aspx' ;}else {this.location.href='SiteSetting.aspx';}</script>");
        }

        /// <summary>
        /// Returns the same web directory that is passed to the upload control in Page_Load.
        /// </summary>
        protected string Webd() {
            return Fun.Webdirectory;
        }
    }
}
