/*
 * Backs the admin form that adds a news article to a newspaper page. Page_Load prepares the upload
 * controls, the configured rich-text editor and, outside CMS mode, the category picker; Add_Click
 * saves the posted form. On first render Page_Load puts a one-shot token in Session["addnews"],
 * and Add_Click consumes it, so a refresh or resubmit is rejected. While it writes, Add_Click
 * holds the "addoredit_news" cache entry as a lock, clearing it before its normal exits. The save
 * inserts the article, binds its pictures and pages, and rewrites next-article links per page,
 * then either mirrors the article for timed publishing or hands off to a CMS page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using Mvccom;

using FeiShareLibrary;
using Mvcbll;
using Mvcbll.Share;
using Mvcmode;

namespace Obvavo.admin
{
    public partial class Newsadd : System.Web.UI.Page
    {
        /// <summary>
        /// Copied from the site settings' E_type on every load.
        /// </summary>
        public int typeid = 0;
        /// <summary>
        /// Edition id of the last saved article, taken from Session["editionid"]; "0" when none was
        /// stored. It is split on commas together with nowpagename to build pageshowmsg.
        /// </summary>
        public string nowpagevalue = "0";
        /// <summary>
        /// Comma-separated page names that E_eacheditionbll.Pagenames returns for nowpagevalue; the
        /// entries pair with nowpagevalue by position.
        /// </summary>
        public string nowpagename = "";
        /// <summary>
        /// HTML listing each page name followed by a delete link, with entries joined by ", ".
        /// Empty when no issue is in the session.
        /// </summary>
        public string pageshowmsg = "";
        public int nowqiclid = 0;
        /// <summary>
        /// ismobile and isintime are 0/1 flags copied from the site settings at the start of each
        /// Page_Load.
        /// </summary>
        public int ismobile = 0;
        public int isintime = 0; 
        /// <summary>
        /// CMS settings, loaded only when CMS mode is on; Page_Load and Add_Click each reload them.
        /// </summary>
        public E_cmsset Cmsset;



        /// <summary>
        /// Runs on every request, including the Add postback, so dynamically added controls are
        /// recreated here before Add_Click looks them up. Work meant only for the first render sits
        /// behind the IsPostBack checks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        { 
            if (E_settingbll.Sitesetting.Isintime == 1) { isintime = 1; }
            // One web-root path is shared by both picture uploaders and the video uploader.
            string webd = Webd();
            Up1.Webd = webd;
            Upsmall1.Webd = webd;

            if (E_settingbll.Sitesetting.Ismobile == 1) { ismobile = 1;}

            UpallfilesTv1.Webd = webd;
            // The video uploader is configured with the extension flv and the id tv1.
            UpallfilesTv1.Extname = "flv";
            UpallfilesTv1.Upid = "tv1";
           

            // In CMS mode the form can't be used until CMS settings exist and hold a catalogue URL
            // of at least 15 characters; otherwise the admin is sent to CmsSetup.aspx.
            if (E_settingbll.Sitesetting.Iscms == 1)
            {
                E_cmssetbll b = new E_cmssetbll();
                this.Cmsset = b.Cmsset;
                if (this.Cmsset == null)
                {
                    Response.Redirect("CmsSetup.aspx");
                    Response.End();
                }
                // Response.Redirect(string) ends the response, so a null Cmsset never reaches this
                // Length check.
                if (this.Cmsset.Cataurl.Length < 15)
                {
                    Response.Redirect("CmsSetup.aspx");
                    Response.End();
                }
                // Clears the category choices that a previous CMS submit stored for the hand-off
                // page.
                Session["cata1"] = null;
                Session["cata2"] = null;
                // CMS publishing is pre-selected; Add_Click reads this box to decide whether to
                // redirect to the CMS page.
                iscmsfabu.Checked = true;
            }



            // TinyMCE is added on every request, so Add_Click can find it by the ID content_txt
            // and read its Text. UEditor is added only on first render; Add_Click reads its text
            // from the posted txtContent field instead of the control.
            if (E_settingbll.Sitesetting.Editor == "tinymce")
            {
                TinymceAdd();
            }
            else if (E_settingbll.Sitesetting.Editor == "ueditor")
            {
                if (!(IsPostBack)) //一次呈现的时候 
                {
                    UeditorAdd();
                }
            }

            // The category picker is recreated on postbacks too, because Add_Click finds it as
            // Class1 to read its Depth.
            if (E_settingbll.Sitesetting.Iscms == 0)
            {
                ClassAdd();
            }

            
            // Date_Qi1 is put in add mode for news; the issue and page it preselects come from the
            // session further down.
            Date_Qi1.Isadd = 1;
            Date_Qi1.Isnews = 1;
            typeid = E_settingbll.Sitesetting.E_type;

            // Client-side hooks, the default time, the token and edit-mode detection are set only
            // on first render.
            if (!(IsPostBack))//一次呈现的时候 
            {
                Add.Attributes.Add("onclick", "return checkform();");
                isrefer_txt.Attributes.Add("onclick", "showhttp();");
                ispic_txt.Attributes.Add("onclick", "showpic();");
                istv_txt.Attributes.Add("onclick", "showtv();");
                string actid;
                actid = "";
                if ((Request.QueryString["action"] != null))
                {
                    actid = Request.QueryString["action"].ToString();
                }
                int id;
                id = 0;
                if ((Request.QueryString["id"] != null))
                {
                    id = int.Parse(Request.QueryString["id"].ToString());
                }

                // The publish time defaults to the server's current time; Add_Click parses
                // whatever is in this box with Fun.Totime.
                edittime_txt.Text = DateTime.Now.ToString();
                // One-shot token: Add_Click refuses to save when this is missing or empty, and
                // blanks it before saving, so a refresh or a second submit of the same form is
                // rejected.
                Session["addnews"] = "addnews";


                // The heading text and buttons default to add mode; the edit branch below switches
                // both.
                Literal1.Text = BkType.Pagename + "内容添加";
                this.Edit.Visible = false;


                // Edit mode needs action=edit and a non-zero id. The Edit button then replaces
                // Add, and the hidden fields keep the action and id for the postback.
                if (actid == "edit" && id != 0)
                {
                    Literal1.Text = BkType.Pagename + "内容修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }
            }



            // This also runs on postbacks, after posted values are loaded. When an admin name is
            // in the session, it replaces the editer_txt value that Add_Click then reads.
            if (Session["Adminname"] != null)
            {
                editer_txt.Text = Session["Adminname"].ToString();
            } 
            // Session qiid and editionid are written together near the end of a save, so after one
            // add the next form preselects the same issue and edition.
            if ((Session["qiid"]) != null)
            {
                int qi;
                string eid;
                qi = Fun.Toint(Session["qiid"].ToString());
                eid = Session["editionid"].ToString();
                Date_Qi1.Qi = qi;
                Date_Qi1.Editionid = eid;

                this.nowpagevalue = eid;
                this.nowpagename = E_eacheditionbll.Pagenames(eid); //获取版面数数组
                Date_Qi1.Pagename = this.nowpagename;
                this.pageshowmsg = "";
                string[] arryvalue = this.nowpagevalue.Split(',');
                string[] arryname = this.nowpagename.Split(',');
                if (((arryvalue.Length)) > 0)
                {
                    int ii;
                    for (ii = 0; ii < arryvalue.Length; ii++)
                    {
                        if (this.pageshowmsg == "")
                        {
                            // Example: value 12 with name A1 gives A1(<a
                            // href="javascript:delpage(12,'A1')">删除</a>); later entries are
                            // appended after a comma and a space.
                            this.pageshowmsg = arryname[ii] + "(<a href=\"javascript:delpage(" + arryvalue[ii] + ",'" + arryname[ii] + "')\">删除</a>)";
                        }
                        else
                        {
                            this.pageshowmsg = this.pageshowmsg + ", " + arryname[ii] + "(<a href=\"javascript:delpage(" + arryvalue[ii] + ",'" + arryname[ii] + "')\">删除</a>)";
                        }
                    }
                }
            }

        }




        /// <summary>
        /// Loads the TinyMCE control with ID content_txt, 99% wide and 320 px high, uploading
        /// through editors/uploadinc/Up.aspx under the web root.
        /// </summary>
        protected void TinymceAdd()
        {
            tinyMCE tmce;
            tmce = (tinyMCE)Page.LoadControl("controls/tinyMCE.ascx");
            tmce.ID = "content_txt";
            tmce.Width = Unit.Percentage(99);
            tmce.Heightpx = "320";
            tmce.Upfile = Fun.Webdirectory + "editors/uploadinc/Up.aspx";
            editor_div.Controls.Add(tmce);
        }


        /// <summary>
        /// Loads the category picker as Class1 and preselects the category that the previous add
        /// saved in Session["newsclassid"].
        /// </summary>
        protected void ClassAdd() //报纸选择库 绑定
        {
            ClassNews nav;
            nav = (ClassNews)Page.LoadControl("controls/Class.ascx");
            if ((Session["newsclassid"]) != null)
            {
                nav.Classid = Fun.Toint(Session["newsclassid"].ToString());
            }
            nav.ID = "Class1";
            PlaceHolder_newsclass.Controls.Add(nav);
        }

        /// <summary>
        /// Loads the UEditor control with ID content_txt, using the same height and upload endpoint
        /// as TinyMCE.
        /// </summary>
        protected void UeditorAdd()
        {
            Ueditor ue;
            ue = (Ueditor)Page.LoadControl("controls/Ueditor.ascx");
            ue.ID = "content_txt";
            ue.Heightpx = "320";
            ue.Upfile = Fun.Webdirectory + "editors/uploadinc/Up.aspx";
            editor_div.Controls.Add(ue);
        }


        /// <summary>
        /// Saves a new article in a fixed order. First come the permission and token checks and the
        /// cache lock, then the info row, its pictures, the page rows and the next-article links.
        /// Then comes the timed-publish copy or the CMS hand-off, and finally the result message.
        /// Rows created early are found again through Topid calls, and their ids are passed on to
        /// later steps.
        /// </summary>
        protected void Add_Click(object sender, EventArgs e)
        {
            // The permission check runs before the token is consumed.
            Mvc_adminjbbll.Verifi("haoadd", null);   //权限判断
            // A missing or empty token means this form was already submitted or was never
            // rendered; the page alerts and reloads Newsadd.aspx.
            if (((Session["addnews"]) == null) || ((Session["addnews"].ToString()) == ""))
            {
                Response.Write("<script>alert('请不要刷新本页面或重复提交表单！');this.location.href='Newsadd.aspx';</script>");
                Response.End();
            }
            // Blanking the token before any work means a second post of the same form fails the
            // check above.
            Session["addnews"] = "";


            // Another admin's save holds the "have use" value; this request then stops before
            // touching the database.
            if ((Fun.GetCache("addoredit_news")) != null)
            {
                if ((Fun.GetCache("addoredit_news")).ToString() == "have use")
                {
                    Response.Write("<script>alert('其他后台管理员正在更新资料，已锁定数据库当前表，请重新添加！<br>这种情况出现几率一个月可能只有一次，但还是被您有幸遇上了。');this.location.href='Newsadd.aspx';</script>");
                    Response.End();
                }
            }
            // Takes the lock for this save. It is set back to "" before the missing-page exit, the
            // CMS redirect and both result messages.
            Fun.SetCache_Minute("addoredit_news", "have use");

            string classtext; int classid;
            classtext = ""; classid = 0;
            // Outside CMS mode, with newspaper type 0, the category comes from the picker's fields
            // sel0 to sel{Depth}. Each non-empty field overwrites classid, so the deepest chosen
            // level wins. Example: Depth 2 with sel0=3, sel1=17 and sel2 empty gives classid 17.
            // In every other case classid stays 0.
            if ((Mvcbll.Share.BkType.Id == 0) && (E_settingbll.Sitesetting.Iscms == 0)) //当报纸分类为0的时候，有时候是新闻分类，未添加报纸
            {
                ClassNews nav = (ClassNews)PlaceHolder_newsclass.FindControl("Class1"); //分类ID
                int depth; depth = nav.Depth;
                for (int i = 0; i <= depth; i++)
                {
                    classtext = "sel" + i.ToString();
                    if ((Request.Form[classtext] != null) && (Request.Form[classtext] != ""))
                    {
                        classid = int.Parse(Request.Form[classtext].ToString());
                    }
                }
            }
            // Remembered so ClassAdd preselects this category on the next form.
            Session["newsclassid"] = classid.ToString();


            int qi; DateTime issuedate; string pagename;
            qi = 0; issuedate = DateTime.Now; pagename = "";
            // With an issue chosen, the issue date comes from that issue; without one, qi stays 0
            // and the date is now.
            if ((Request.Form["qi_sel"] != null) && (Request.Form["qi_sel"].ToString() != ""))
            {
                qi = Fun.Toint(Request.Form["qi_sel"].ToString());
                issuedate = Convert.ToDateTime(E_eachqibll.Issuedate(qi));
            }

            string title,subtitle,jiantitle,content,waptitle, from, fromurl, author, reporter, editer,auditor,keyword, refer,pics,dyzid,sdyzid;
            string tvmap = "";
            // Non-breaking space entities in the titles are turned into plain spaces.
            jiantitle = jiantitle_txt.Text.Replace("&#160;", " ");
            title = title_txt.Text.Replace("&#160;", " ");
            subtitle = subtitle_txt.Text.Replace("&#160;", " ");
            waptitle = waptitle_txt.Text.Replace("&#160;", " ");

            content = "";
            ArticlePage ap = new ArticlePage();
            // TinyMCE text comes from the control and goes through ap.RepReplace. UEditor text
            // comes from the posted txtContent field, with the editor's page-break marker replaced
            // by ap.PageBreak_Show.
            if (E_settingbll.Sitesetting.Editor == "tinymce")
            {
                tinyMCE tmce;
                tmce = (tinyMCE)editor_div.FindControl("content_txt");
                content = tmce.Text;
                
                content = ap.RepReplace(content);
            }
            else if (E_settingbll.Sitesetting.Editor == "ueditor")
            {
                content = Request.Form["txtContent"];
                content = content.Replace("_baidu_page_break_tag_",ap.PageBreak_Show);
            }
            from = froms_txt.Text;
            fromurl = fromsurl_txt.Text;
            author = author_txt.Text;
            reporter = reporter_txt.Text;
            editer = editer_txt.Text;
            auditor = auditor_txt.Text;
            keyword = keywords_txt.Text;
            refer = referurl_txt.Value;

            pics = Upsmall1.Picsmall; //上传的图片
            DateTime inputtime;
            inputtime = Fun.Totime(edittime_txt.Text.ToString());

            int istop, istj, ispics, isonepic;
            // isonepic stays 1. Each other flag is 1 when its checkbox is ticked and 0 otherwise;
            // istop is taken from the isrefer_txt box.
            istop = 0; istj = 0; ispics = 0; isonepic = 1; //默认单图新闻
            istop = Convert.ToUInt16(isrefer_txt.Checked);
            ispics = Convert.ToUInt16(ispic_txt.Checked);
            istj = Convert.ToUInt16(istj_txt.Checked);

            int istv = 0;
            istv = Convert.ToUInt16(istv_txt.Checked);
            //视频
            tvmap = UpallfilesTv1.Map;//应用文章媒体库的视频ID
            // A posted tvurl_txt field replaces the media-library id, even when it trims to an
            // empty string.
            if ((Request.Form["tvurl_txt"] != null)) { tvmap = Request.Form["tvurl_txt"].Trim(); }

            int sortid = Fun.Toint(sortid_txt.Text.ToString()); //文章排序默认为0，代表正文 1为广告 ，别的为文章顺序排序

            // The cleaned content is what gets stored; the mobile copy is derived from it rather
            // than from the raw editor text.
            content = Fun.ClearHTML(content);//去除不必要的html标签，这样便于标签截取
            string mcontent = Fun.ClearHTML_ForMobile(content);
            int showtypeiid = 0;
            // showtypeiid selects the display mode; value 2 is checked at the end against the
            // number of uploaded pictures.
            if ((Request.Form["showtype_txt"] != null))
            {
                showtypeiid = Fun.Toint(Request.Form["showtype_txt"].Trim());
            }

            dyzid = "";
            sdyzid = "";

            int hits = Fun.Toint(hits2_txt.Text);
            
            // Inserts the info row. newid, read back right after, ties the pictures, the page rows
            // and the timed-publish copy to it.
            Mvc_info.Insert(jiantitle, title, subtitle, content, waptitle, mcontent, from, fromurl, author, reporter, editer, auditor, keyword, hits, refer, istop, istj, ispics, showtypeiid, pics, dyzid, sdyzid, isonepic, tvmap, sortid, inputtime); //插入数据库
            int newid;
            newid = Mvc_info.Topid(); //插入好以后，立刻获得此信息 ID
            string inforpicids; //获取图片编号 
            inforpicids = Up1.Picids;
            // Up1.Picids is a comma-separated list of picture ids; when it is empty, no picture
            // rows are bound.
            if ((inforpicids != ""))
            {
                Mvc_infopicbll.UpdateInfoid(newid, inforpicids); //更新图片表，给图片  添加上绑定id
            }


            string pagevalue;
            string eachpage;
            eachpage = "0";
            // eachpage and pagevalue are both cleaned with Fun.haorep, and each defaults to "0"
            // when absent or empty.
            if ((Request.Form["eachpage"] != null) && (Request.Form["eachpage"].ToString() != ""))
            {
                eachpage = Fun.haorep(Request.Form["eachpage"].ToString());
            }
            pagevalue = "0";
            if ((Request.Form["pagevalue"] != null) && (Request.Form["pagevalue"].ToString() != ""))
            {
                pagevalue = Fun.haorep(Request.Form["pagevalue"].ToString());
            }

            //先分配edition
            string pagearry = pagevalue;
            // A single value gives way to eachpage unless eachpage is "0". For example, pagevalue
            // "5" with eachpage "8" becomes "8", and with eachpage "0" stays "5". A list such as
            // "5,6" is never "0", so it is kept.
            string[] pagess = pagearry.Split(',');
            int nn = pagess.Length;
            if (nn == 1)
            {
                if (eachpage != "0")
                {
                    pagevalue = eachpage;
                }
            }
            else
            {
                pagevalue = eachpage;
                if (pagearry != "0")
                {
                    pagevalue = pagearry;
                }
            }
            // With no page chosen, the lock is released and the page alerts and reloads the form.
            if (pagevalue == "0")
            {
                Response.Write("<script>alert('" + BkType.Pagename + "不能为空！');this.location.href='Newsadd.aspx';</script>");
                Fun.SetCache_Minute("addoredit_news", ""); 
                Response.End();
            }


            // Only the first page of a multi-page selection is remembered for the next form; "5,6"
            // stores editionid 5.
            Session["qiid"] = qi.ToString();
            string newpagevalue = pagevalue;
            string[] pagess1 = newpagevalue.Split(',');
            Session["editionid"] = pagess1[0];


            int qiclid = 0 ;
            // qiclid is a page category posted by the form; it is 0 when absent.
            if ((Request.Form["qiclid_txt"] != null) && (Request.Form["qiclid_txt"].ToString() != ""))//非演变而来，是版面类别
            {
                qiclid = Fun.Toint(Request.Form["qiclid_txt"].ToString());                
            }

            E_newsbll bll2;
            bll2 = new E_newsbll();
            // For news-center type 0, the page row is written only when classid is not negative;
            // other types always write it.
            if (BkType.Id == 0) //仅仅是新闻中心的时候
            {
                if (classid >= 0)
                {
                    bll2.Insert(classid, qiclid, newid, qi, issuedate, pagevalue);
                }
            }
            else
            {
                bll2.Insert(classid, qiclid, newid, qi, issuedate, pagevalue);
            }


            //更新优先链接
            string[] xx;
            // For each chosen page, every article on it has its next-article link recomputed with
            // EnewsNext and written back with Update_News_Href.
            xx = pagevalue.Split(',');
            foreach (string pageid in xx)
            {
                string sql;string nextinfoid,nextnewsid,nexttitle;
                // Rows come from news joined to its page links for this edition; each row supplies
                // the issue date, info id and news id.
                sql = "select a.issuedate,a.infoid,b.newsid from e_news as a left join  e_newsban as  b on a.id=b.newsid where b.editionid=@editionid ";
                SqlParameter[] sp = new SqlParameter[] { new SqlParameter("@editionid", SqlDbType.Int, 0) };
                sp[0].Value = pageid;
                SqlDataReader reader;
                reader = DB.DataReader(sql, sp);
                int newsid;
                int infoid;
                int nowpageid;
                newsid = 0;infoid = 0;nowpageid = Fun.Toint(pageid);
                string nextpageid = "";
                string issuedatenow = "";
                nextinfoid = "";
                nextnewsid = "";
                nexttitle = "";
                while (reader.Read())
                {
                    nextinfoid = "";
                    nextnewsid = "";
                    issuedatenow = reader[0].ToString();
                    infoid = Fun.Toint(reader[1].ToString());
                    newsid = Fun.Toint(reader[2].ToString());
                    
                    E_newsbll.EnewsNext(nowpageid, newsid, issuedatenow, ref nextinfoid, ref nextnewsid, ref nextpageid, ref nexttitle);
                    // An article with no next one is marked "no" rather than left empty.
                    if (nextinfoid == ""){nextinfoid = "no";}
                    if (nextnewsid == "") { nextnewsid = "no"; }

                    Mvc_info.Update_News_Href(infoid, nextinfoid, nextnewsid, nextpageid, nexttitle);
                }
                // The reader is closed for each page, so the next page's query opens a fresh one.
                reader.Close();
                reader.Dispose();
            }

            int mvcbllnewsid;
            mvcbllnewsid = 0;
            //如果报纸定时发布
            if (E_settingbll.Sitesetting.Isintime == 1 && E_settingbll.Sitesetting.Iscms == 0)
            {
                Mvc_newsbll b2 = new Mvc_newsbll();
                string classname = ""; string html;
                html = "";
                if (html.Length < 5)
                {
                    // The summary is the content with tags removed and entities decoded, all
                    // spaces stripped, then cut by Fun.left to 240.
                    html = System.Web.HttpUtility.HtmlDecode(Fun.Htmlno(content));
                    html = Fun.left(System.Text.RegularExpressions.Regex.Replace(html, " ", ""), 240);
                }
                int cmsdepth2 = 0;
                int inputer = 1;
                int lanmu_fine = 0;
                // fehnewsid is the newspaper news row just inserted, read through bll2.Topid.
                int fehnewsid = bll2.Topid;
                b2.Insert_mvcinfo(jiantitle, title, subtitle, classname, content, from, fromurl, author, reporter,editer, auditor, keyword, html, refer, istop, istj, ispics, showtypeiid, pics, dyzid, sdyzid, isonepic, cmsdepth2, istv, tvmap, inputer, lanmu_fine, fehnewsid,inputtime);
                mvcbllnewsid = b2.InfoTopid();

                int faclassid;
                int bigclassid = 0;
                faclassid = 0;
                // Links the copy to classid, with the big and parent class ids left at 0.
                b2.Insert(bigclassid, classid, faclassid, mvcbllnewsid);
                
                int fid = b2.Topid;
                string infourl = "";
                //单独操作非演列而来的
                classtext = Mvc_classbll.oneclassen(classid);
                // The detail URL is built from the value oneclassen returns for classid, the
                // publish time and the new link id fid, then stored on the copy.
                infourl = b2.detail(classtext, inputtime.ToString(), fid,1, 0);

                b2.Update_Info(infourl, mvcbllnewsid);
                // Updateinnewsid and Makepic tie the copy's link id and pictures back to the
                // newspaper info row newid.
                Mvc_info.Updateinnewsid(fid, newid);
                Mvc_info.Makepic(showtypeiid, pics, newid, mvcbllnewsid);
            }


            // In CMS mode with the publish box ticked, the chosen CMS categories are saved in the
            // session. The admin is then redirected to a CMS page with the new news id instead of
            // seeing the result message.
            if (E_settingbll.Sitesetting.Iscms == 1)
            {
                int choosecontentcata;
                choosecontentcata = 0;
                choosecontentcata = Convert.ToUInt16(iscmsfabu.Checked);
                if (choosecontentcata == 1)
                {
                    E_cmssetbll bllcms = new E_cmssetbll();
                    this.Cmsset = bllcms.Cmsset;
                    string cmsdepth1; string cmsdepth2;string cmsdepth2nohave;
                    int cmsdepth2haveid;
                    cmsdepth1="cmsdepth1"; cmsdepth2 = "cmsdepth2";cmsdepth2nohave="0";
                    cmsdepth2haveid = 0;
                    string cmsdepthval1;string cmsdepthval2;
                    cmsdepthval1 = "0";cmsdepthval2 = "0";
                    if (Request.Form[cmsdepth1] != null) { cmsdepthval1 = Request.Form[cmsdepth1]; }
                    if (Request.Form[cmsdepth2] != null) { cmsdepthval2 = Request.Form[cmsdepth2]; }

                    string checknstr, checknstrcls;
                    // The first-level choice names the field to read, so cmsdepth1 "4" reads
                    // cmscata_4. A posted cmssel1 field overrides it. cmsdepth2 likewise names the
                    // cmscata2_ field whose integer becomes cata2.
                    checknstr = "cmscata_" + cmsdepthval1.ToString(); if ((Request.Form[checknstr] != null) && (Request.Form[checknstr] != "")) { cmsdepth2nohave = Fun.rep(Request.Form[checknstr].ToString()); }
                    if ((Request.Form["cmssel1"] != null)) { cmsdepth2nohave = Fun.rep(Request.Form["cmssel1"].ToString()); }
                    checknstrcls = "cmscata2_" + cmsdepthval2.ToString(); if ((Request.Form[checknstrcls] != null) && (Request.Form[checknstrcls] != "")) { cmsdepth2haveid = Fun.Toint(Request.Form[checknstrcls].ToString()); }

                    // Page_Load clears these on the next form load.
                    Session["cata1"] = cmsdepth2nohave;
                    Session["cata2"] = cmsdepth2haveid;

                    int cmsnewsid;
                    cmsnewsid = bll2.Topid;

                    // The lock is released before Redirect, because Redirect ends the response.
                    Fun.SetCache_Minute("addoredit_news", "");
                    // One specific configured name selects the CMS add page; any other name goes
                    // to CmsIntime.aspx.
                    if (Fun.Data.Bkname == "torvemex")
                    {
                        Response.Redirect("cms/AddNewsGZ.aspx?save=add&newsid=" + cmsnewsid);
                    }
                    else
                    {
                        Response.Redirect("CmsIntime.aspx?newsid=" + cmsnewsid);
                    }
                    Response.End();
                }
            }

            string[] pics1;//图片数组
            // With no picture ids the split yields one empty entry, so the count is 1. Example:
            // "7,9" gives 2, which with display mode 2 triggers the warning.
            pics1 = inforpicids.Split(',');
            int inforpicids_n;
            inforpicids_n = pics1.Length;
            // Both outcomes release the lock and the article is saved either way; the warning only
            // reports too few pictures for three-picture mode.
            if (inforpicids_n < 3 && showtypeiid == 2)
            {
                 Fun.SetCache_Minute("addoredit_news", ""); 
                Response.Write("新闻内容添加成功！您选择的是三图显示模式，但是您内容图片上传太少！  <a href=\"Newsadd.aspx\">返回</a>");
            }
            else
            {
                Fun.SetCache_Minute("addoredit_news", "");
                Response.Write("<script>alert('" + BkType.Pagename + "新闻内容添加成功！');this.location.href='Newsadd.aspx';</script>");
            }
            Response.End();
        }



        /// <summary>
        /// Web directory prefix handed to the upload controls.
        /// </summary>
        protected string Webd()
        {
            return Fun.Webdirectory; ;
        }

    }

}
