/*
 * Serves the admin page that edits one news item placed on editions, or deletes it when the query
 * string carries action=del. On a first load, Page_Load reads the site settings, builds the chosen
 * editor and class-picker controls, and calls Showdata. Showdata fills the form from e_news joined
 * to mvc_info and stores the hidden ids that the postback needs. Edit_Click reads those ids and
 * the posted fields, then updates the info record, picture links and edition assignment, rebuilds
 * the previous/next links on the affected editions, and may mirror the change to a second database
 * or hand off to a CMS page. A cache entry named addoredit_news serves as a lock between saves,
 * and Localurl checks both return addresses before they are used.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;
using Mvccom;
using System.Text.RegularExpressions;
using Mvcmode;
using Share = Mvcbll.Share;
namespace Obvavo.admin
{
    public partial class Newsedit : System.Web.UI.Page
    {
        public int typeid;
        /// <summary>
        /// Comma-separated edition ids of the item as returned by Editionids; stays "0" on
        /// postbacks, since Showdata only runs on a first load.
        /// </summary>
        public string nowpagevalue = "0";
        /// <summary>
        /// Page names matching nowpagevalue position by position, from E_eacheditionbll.Pagenames.
        /// </summary>
        public string nowpagename="";
        /// <summary>
        /// HTML list built by Showdata with one entry per edition, each carrying a link that calls
        /// the client-side delpage function.
        /// </summary>
        public string pageshowmsg="";
        public string Tvurl="";
        public int nowqiclid = 0;
        /// <summary>
        /// Each of these flags becomes 1 only when the matching site setting is 1; otherwise it
        /// stays 0.
        /// </summary>
        public int ismobile = 0;
        /// <summary>
        /// Display mode read from the record; Edit_Click treats 2 as the three-picture mode.
        /// </summary>
        public int Showtype = 0;
        public int isintime = 0;
        /// <summary>
        /// Loaded only when the CMS setting is on; null otherwise.
        /// </summary>
        public E_cmsset Cmsset;
        /// <summary>
        /// Typed access to the master page; the cast throws if the page runs under a master that is
        /// not Admin.
        /// </summary>
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
        /// <summary>
        /// Settings and dynamic controls are set up on every request, because postback handling
        /// such as Edit_Click looks those controls up by ID; only a first load reads the query
        /// string and fills the form.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (E_settingbll.Sitesetting.Ismobile == 1)
            {
                ismobile = 1;
            }
            if (E_settingbll.Sitesetting.Isintime == 1)
            {
                isintime = 1;
            }
            // The upload controls need the site's web directory to build paths; the TV uploader is
            // limited to flv and tagged tv1.
            string webd = Webd();
            Up1.Webd = webd;
            Upsmall1.Webd = webd;
            UpallfilesTv1.Webd = webd;
            UpallfilesTv1.Extname = "flv";
            UpallfilesTv1.Upid="tv1";
            // In CMS mode the page needs a CMS configuration: a missing set or a Cataurl shorter
            // than 15 characters sends the user to CmsSetup.aspx, and Response.End stops the rest
            // of the request.
            if (E_settingbll.Sitesetting.Iscms == 1)
            {
                E_cmssetbll lbll = new E_cmssetbll();
                Cmsset = lbll.Cmsset;
                if (Cmsset == null)
                {
                    Response.Redirect("CmsSetup.aspx");
                    Response.End();
                }
                if (Cmsset.Cataurl.Length < 15)
                {
                    Response.Redirect("CmsSetup.aspx");
                    Response.End();
                }
                // Clears the category choices that Edit_Click stores in the session before leaving
                // for the CMS page, so an older choice is not carried into this edit.
                Session["cata1"] = null;
                Session["cata2"] = null;

            }
            // TinyMCE is re-added on postbacks as well, because Edit_Click reads its Text through
            // FindControl and would get null without it.
            if (E_settingbll.Sitesetting.Editor == "tinymce")
            {
                TinymceAdd();
            }
            if (E_settingbll.Sitesetting.Editor == "ueditor")
            {
                // UEditor is added only on the first load; on postback Edit_Click reads the posted
                // txtContent field instead of the control.
                if (!IsPostBack)
                {
                    UeditorAdd();
                }
                
                
            }
            // The class picker exists only outside CMS mode and is added on every request because
            // both Showdata and Edit_Click look it up as Class1.
            if (E_settingbll.Sitesetting.Iscms == 0)
            {
                ClassAdd();
            }
            Date_Qi1.Isadd = 1;
            Date_Qi1.Isnews = 1;
            typeid = E_settingbll.Sitesetting.E_type;
            if (!IsPostBack)
            {
                // Client-side hooks: the submit button runs checkform() and can cancel the
                // postback; the three checkboxes show or hide their related form sections.
                Add.Attributes.Add("onclick", "return checkform();");
                isrefer_txt.Attributes.Add("onclick", "showhttp();");
                ispic_txt.Attributes.Add("onclick", "showpic();");
                istv_txt.Attributes.Add("onclick", "showtv();");
                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();
                }
                // A present id must be numeric or int.Parse throws; a missing id stays 0, so the
                // delete branch is skipped and Showdata finds no row.
                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    id =int.Parse(Request.QueryString["id"].ToString());
                }
                // Return address priority, lowest first: the list page, the referrer, then a
                // non-blank fromurl query value. The winner passes through Localurl and is kept in
                // the fromrefer hidden field for Edit_Click.
                string fromurl = "Newsmanage.aspx";
                if (Request.UrlReferrer != null)
                {
                    fromurl = Request.UrlReferrer.ToString();
                }
                if (Request.QueryString["fromurl"] != null && Request.QueryString["fromurl"].Trim() != "")
                {
                    fromurl = Request.QueryString["fromurl"].Trim();
                }
                fromurl = Localurl(fromurl);
                fromrefer.Value = fromurl;
                // Deletion needs both action=del and a non-zero id; Verifi is called with the
                // delete right name and the return address before anything is removed.
                if ((action == "del") && (id != 0))
                {
                    if (fromurl == "")
                    {
                        fromurl = "Newsmanage.aspx";
                    }
                    Mvc_adminjbbll.Verifi("haodel", fromurl);
                    E_newsbll.Delnews(id);
                    // In CMS mode only the back end named "torvemex" continues to AddNewsGZ.aspx
                    // with save=del, and other back ends go on to the form loading below. Outside
                    // CMS mode an alert confirms the delete, and the address is encoded for a
                    // JavaScript string literal.
                    if (E_settingbll.Sitesetting.Iscms == 1)
                    {
                        if (Data.Bkname == "torvemex")
                        {
                            Response.Redirect("cms/AddNewsGZ.aspx?save=del&newsid=" + id);
                            Response.End();
                        }
                    }
                    else
                    {
                        Response.Write("<script>alert('版面内容删除成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(fromurl) + "';</script>");
                        Response.End();
                    }
                }
                Literal1.Text = "版面内容修改";
                Showdata(id);
            }
        }
        /// <summary>
        /// Creates the TinyMCE control with ID content_txt, the same ID UeditorAdd uses, so
        /// Showdata and Edit_Click find either editor by one name; uploads go to
        /// editors/uploadinc/Up.aspx under the site directory.
        /// </summary>
        protected void TinymceAdd()
        {
            tinyMCE tmce = (tinyMCE)this.Page.LoadControl("controls/tinyMCE.ascx");
            tmce.ID = "content_txt";
            tmce.Width = Unit.Percentage(99);
            tmce.Heightpx = "320";
            tmce.Upfile = Fun.Webdirectory + "editors/uploadinc/Up.aspx";
            editor_div.Controls.Add(tmce);
        }
        protected void ClassAdd()
        {
            ClassNews nav = (ClassNews)this.Page.LoadControl("controls/Class.ascx");
            nav.ID = "Class1";
            PlaceHolder_newsclass.Controls.Add(nav);
        }
        /// <summary>
        /// Same ID, height and upload target as TinymceAdd, with no width set.
        /// </summary>
        protected void UeditorAdd()
        {
            Ueditor ue = (Ueditor)this.Page.LoadControl("controls/Ueditor.ascx");
            ue.ID = "content_txt";
            ue.Heightpx = "320";
            ue.Upfile = Fun.Webdirectory + "editors/uploadinc/Up.aspx";
            editor_div.Controls.Add(ue);
        }
        /// <summary>
        /// Loads one e_news row by id, with its mvc_info content through a left join, and copies it
        /// into controls, hidden fields and page fields. With no matching row the controls keep
        /// their defaults, and the edition and class steps below still run with editionid "0",
        /// classid 0 and innewsid 0.
        /// </summary>
        protected void Showdata(int id)
        {
            int classid = 0;
            string nowqiid = "0";
            string editionid = "0";
            int innewsid = 0;
            string sql = "select a.infoid,a.classid,a.qiid,a.qiclid,b.jiantitle,b.title,b.subtitle,b.[content],b.waptitle,b.froms,b.fromsurl,b.author,b.reporter,b.editer,b.auditor,b.keywords,b.hits,b.referurl,b.isrefer,b.istj,b.ispic,b.showtype,b.picsmall,b.picsmall2,b.picsmall3,b.isshow,b.tvurl,b.hits,b.innewsid,b.sortid,b.iscms,b.addtime,b.edittime from e_news a left join  mvc_info b on a.infoid=b.id where a.id=@id ";
            SqlParameter[] parameters = { 
				new SqlParameter("@id", SqlDbType.Int)
			};
            parameters[0].Value = id;
            SqlDataReader reader = DB.DataReader(sql, parameters);
            if (reader.Read())
            {
                classid = Fun.Toint(reader["classid"].ToString());
                nowqiid = reader["qiid"].ToString();
                Date_Qi1.Qi = Fun.Toint(nowqiid);
                E_newsbanbll nblll = new E_newsbanbll();
                // Edition ids come from a separate lookup by news id rather than from this row,
                // and are handed to the Date_Qi control as well.
                editionid = nblll.Editionids(id);
                Date_Qi1.Editionid = editionid;
                nowqiclid = Fun.Toint(reader["qiclid"].ToString());
                // id_txt and infoid_txt carry the two keys across the postback; Edit_Click reads
                // them back as newsid and inshowid.
                id_txt.Value = id.ToString();
                int infoid = Fun.Toint(reader["infoid"].ToString());
                infoid_txt.Value = infoid.ToString();
                innewsid = Fun.Toint(reader["innewsid"].ToString());
                jiantitle_txt.Text = reader["jiantitle"].ToString();
                title_txt.Text = reader["title"].ToString();
                subtitle_txt.Text = reader["subtitle"].ToString();
                waptitle_txt.Text = reader["waptitle"].ToString();
                keywords_txt.Text = reader["keywords"].ToString();
                author_txt.Text = reader["author"].ToString();
                reporter_txt.Text = reader["reporter"].ToString();
                editer_txt.Text = reader["editer"].ToString();
                auditor_txt.Text = reader["auditor"].ToString();
                hits_txt.Text = reader["hits"].ToString();
                sortid_txt.Text = reader["sortid"].ToString();
                bool isrefervalue = false;
                // A NULL bit column counts as false; a true isrefer also queues showhttp() so the
                // link section is visible on load.
                if (reader["isrefer"] == DBNull.Value)
                {
                    isrefervalue = false;
                }
                else
                {
                    isrefervalue = Convert.ToBoolean(reader["isrefer"]);
                    if (isrefervalue)
                        Fun.script("showhttp();", this.Page, "isrererscript");
                }
                isrefer_txt.Checked = isrefervalue;
                referurl_txt.Value = reader["referurl"].ToString();
                hits2_txt.Text = reader["hits"].ToString();
                // Stored content marks page breaks with ArticlePage markers, and each editor gets
                // its own placeholder tag instead. For UEditor the shown marker is replaced first,
                // then the plain marker is wrapped in </p>...<p> so the tag sits between
                // paragraphs, and the result is HTML-decoded before display.
                ArticlePage apage = new ArticlePage();
                if (E_settingbll.Sitesetting.Editor == "tinymce")
                {
                    tinyMCE tinymce1 = (tinyMCE)editor_div.FindControl("content_txt");
                    tinymce1.Text = reader["content"].ToString().Replace(apage.PageBreak, "_tinymce_page_break_tag_");
                }
                else if (E_settingbll.Sitesetting.Editor == "ueditor")
                {
                    Ueditor ue = (Ueditor)editor_div.FindControl("content_txt");
                    string temp = reader["content"].ToString();
                    temp = temp.Replace(apage.PageBreak_Show, "_baidu_page_break_tag_");
                    temp = temp.Replace(apage.PageBreak, "</p>_baidu_page_break_tag_<p>");
                    temp = Server.HtmlDecode(temp);
                    ue.Text = temp;
                }
                // Up1 receives the ids of pictures attached to this info record; Edit_Click later
                // reads the same list back from Up1.Picids.
                string picids = Mvc_infopicbll.Picids(infoid);
                Up1.Picids = picids;
                bool ispicvalue = false;
                if (reader["ispic"] == DBNull.Value)
                {
                    ispicvalue = false;
                }
                else
                {
                    ispicvalue = Convert.ToBoolean(reader["ispic"]);
                }
                ispic_txt.Checked = ispicvalue;
                bool istj_value = false;
                if (reader["istj"] == DBNull.Value)
                {
                    istj_value = false;
                }
                else
                {
                    istj_value = Convert.ToBoolean(reader["istj"]);
                }
                istj_txt.Checked = istj_value;
                Showtype = Fun.Toint(reader["showtype"].ToString());
                Upsmall1.Picsmall = reader["picsmall"].ToString();
                Tvurl = reader["tvurl"].ToString();
                UpallfilesTv1.Map = Tvurl;
                // A stored tvurl longer than 3 characters counts as having a video, so the
                // checkbox is ticked and showtv() is queued.
                if (Tvurl.Length > 3)
                {
                    istv_txt.Checked = true;
                    Fun.script("showtv();", this.Page, "istvscript");
                }
                froms_txt.Text = reader["froms"].ToString();
                fromsurl_txt.Text = reader["fromsurl"].ToString();
                edittime_txt.Text = reader["edittime"].ToString();
                // For the back end named "torvemex" the publish box is always ticked. Otherwise it
                // is ticked unless the stored iscms is 1, so 0 or NULL ticks it.
                if (E_settingbll.Sitesetting.Iscms == 1)
                {
                    int iscmsvalue = Fun.Toint(reader["iscms"].ToString());
                    
                    if (Data.Bkname == "torvemex")
                    {
                        iscmsfabu.Checked = true;
                    }
                    else
                    {
                        if (iscmsvalue == 1)
                        {
                            iscmsfabu.Checked = false;
                        }
                        else
                        {
                            iscmsfabu.Checked = true;
                        }
                    }
                }
            }
            reader.Close();
            reader.Dispose();
            // Ids and names are split and paired by position. Example: ids "3,5" with names "A,B"
            // give A(link to delpage(3,'A')), B(link to delpage(5,'B')), joined by a comma and
            // space.
            nowpagevalue = editionid;
            nowpagename = E_eacheditionbll.Pagenames(editionid);
            Date_Qi1.Pagename = nowpagename;
            pageshowmsg = "";
            string[] editionidlist = nowpagevalue.Split(',');
            string[] pagenamelist = nowpagename.Split(',');
            if (editionidlist.Length > 0)
            {
                for (int i = 0; i < editionidlist.Length; i++)
                {
                    if (pageshowmsg == "")
                    {
                        pageshowmsg = pagenamelist[i] + "(<a href=\"javascript:delpage(" + editionidlist[i] + ",'" + pagenamelist[i] + "')\">删除</a>)";
                    }
                    else
                    {
                        pageshowmsg = pageshowmsg + ", " + pagenamelist[i] + "(<a href=\"javascript:delpage(" + editionidlist[i] + ",'" + pagenamelist[i] + "')\">删除</a>)";
                    }
                }
            }
            innewsid_txt.Value = innewsid.ToString();
            if (E_settingbll.Sitesetting.Iscms == 0)
            {
                ClassNews nav = (ClassNews)(PlaceHolder_newsclass.FindControl("Class1"));
                // With the Isintime setting, the class comes from the mirrored mvc_news row on the
                // second connection (DBIP), found by innewsid. That row's infoid is kept in
                // ininfoid_txt for Edit_Click, and the return skips the BkType handling below.
                if (E_settingbll.Sitesetting.Isintime == 1)
                {
                    int classidvalue = 0;
                    int infoidvalue = 0;
                    sql = "select infoid,classid from mvc_news where id=@newsid ";
                    parameters = new SqlParameter[]{ 
				        new SqlParameter("@newsid", SqlDbType.Int)
			        };
                    parameters[0].Value = innewsid;
                    reader = DBIP.DataReader(sql, parameters);
                    if (reader.Read())
                    {
                        infoidvalue = Fun.Toint(reader["infoid"].ToString());
                        classidvalue = Fun.Toint(reader["classid"].ToString());
                    }
                    reader.Close();
                    reader.Dispose();
                    nav.Classid = classidvalue;
                    ininfoid_txt.Value = infoidvalue.ToString();
                    return;
                }
                // For BkType id 0 the picker shows the class; for other types it is only kept in
                // classbak_txt, which Edit_Click reads back for those types.
                if (Share.BkType.Id == 0)
                {
                    nav.Classid = classid;
                }
                else
                {
                    classbak_txt.Value = classid.ToString();
                }
            }

        }
        /// <summary>
        /// Saves the form in order: rights check, lock, gather values, update records, rebuild
        /// edition links, optional mirror or CMS handoff, then a confirmation. Each path here that
        /// ends the response after taking the lock first sets the cache entry back to an empty
        /// string.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {

            Mvc_adminjbbll.Verifi("haoedit", null);
            int newsid = Fun.Toint(id_txt.Value);
            // A cached value "have use" means another save is running, so the user is told to
            // retry and sent back to this item; otherwise the flag is set through SetCache_Minute.
            if (Fun.GetCache("addoredit_news") != null && Fun.GetCache("addoredit_news").ToString() == "have use")
            {
                Response.Write("<script>alert('其他后台管理员正在更新资料，已锁定数据库当前表，请重新添加！<br>这种情况出现几率一个月可能只有一次，但还是被您有幸遇上了。');this.location.href='Newsedit.aspx?id=" + newsid + "';</script>");
                Response.End();
            }
            else
            {
                Fun.SetCache_Minute("addoredit_news", "have use");
            }
            int inshowid = Fun.Toint(infoid_txt.Value);
            string selid = "";
            int classid = 0;
            // For BkType id 0 outside CMS mode, the class is the last non-empty of the posted
            // selects sel0 to selN, where N is the picker's Depth; with Depth 2, sel0=3, sel1=8
            // and sel2 empty, it is 8. In CMS mode with id 0 the class stays 0; other types take
            // classbak_txt.
            if (Share.BkType.Id == 0)
            {
                if (E_settingbll.Sitesetting.Iscms == 0)
                {
                    ClassNews nav = (ClassNews)(PlaceHolder_newsclass.FindControl("Class1"));
                    int depth = nav.Depth;
                    for (int i = 0; i <= depth; i++)
                    {
                        selid = "sel" + i.ToString();
                        if (Request.Form[selid] != null && Request.Form[selid] != "")
                        {
                            classid = int.Parse(Request.Form[selid].ToString());
                        }
                    }
                }
            }
            else
            {
                classid = Fun.Toint(classbak_txt.Value);
            }
            string jiantitle = jiantitle_txt.Text;
            string title = title_txt.Text;
            string subtitle = subtitle_txt.Text;
            string waptitle = waptitle_txt.Text;
            string content = "";
            ArticlePage apage = new ArticlePage();
            // TinyMCE text goes through ArticlePage.RepReplace. UEditor content comes from the
            // posted txtContent field, and its placeholder becomes PageBreak_Show, so UEditor
            // saves store the shown marker.
            if (E_settingbll.Sitesetting.Editor == "tinymce")
            {
                tinyMCE tinymce1 = (tinyMCE)editor_div.FindControl("content_txt");
                content = tinymce1.Text;
                content = apage.RepReplace(content);
            }
            else if (E_settingbll.Sitesetting.Editor == "ueditor")
            {
                content = Request.Form["txtContent"];
                content = content.Replace("_baidu_page_break_tag_", apage.PageBreak_Show);
            }
            string froms = froms_txt.Text;
            string fromsurl = fromsurl_txt.Text;
            string author = author_txt.Text;
            string reporter = reporter_txt.Text;
            string editer = editer_txt.Text;
            string auditor = auditor_txt.Text;
            string keywords = keywords_txt.Text;
            string referurl = referurl_txt.Value;
            string picsmall = Upsmall1.Picsmall;
            int qiid = 0;
            // The issue date defaults to now and is replaced by the issue date of the posted
            // qi_sel when one is posted.
            DateTime issuedate = DateTime.Now;
            if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString() != "")
            {
                qiid = Fun.Toint(Request.Form["qi_sel"].ToString());
                issuedate = Fun.Totime(E_eachqibll.Issuedate(qiid));
            }
            DateTime edittime = Fun.Totime(edittime_txt.Text.ToString());
            int isrefer = 0;
            int istj = 0;
            int ispic = 0;
            int isshow = 1;
            // Checkbox states become 0 or 1; isshow is always saved as 1.
            isrefer = Convert.ToUInt16(isrefer_txt.Checked);
            ispic = Convert.ToUInt16(ispic_txt.Checked);
            istj = Convert.ToUInt16(istj_txt.Checked);
            // The content is cleaned for storage, and a mobile variant is derived from the cleaned
            // text.
            content = Fun.ClearHTMLEdit(content);
            string waplayouts = Fun.ClearHTML_ForMobile(content);
            int sortid = Fun.Toint(sortid_txt.Text.ToString());
            int istv = 0;
            istv = Convert.ToUInt16(istv_txt.Checked);
            string tvurl = UpallfilesTv1.Map;
            // A posted tvurl_txt field overrides the uploader's value, and a posted showtype_txt
            // sets the display mode; without it the mode is 0.
            if (Request.Form["tvurl_txt"] != null)
            {
                tvurl = Request.Form["tvurl_txt"].Trim();
            }
            int showtype = 0;
            if (Request.Form["showtype_txt"] != null)
            {
                showtype = Fun.Toint(Request.Form["showtype_txt"].Trim());
            }
            string picsmall2 = "";
            string picsmall3 = "";
            int hits = Fun.Toint(hits2_txt.Text);
            // The info record keyed by inshowid gets all text fields, with picsmall2 and picsmall3
            // saved empty.
            Mvc_info.Update(jiantitle, title, subtitle, content, waptitle, waplayouts, froms, fromsurl,
                author, reporter, editer, auditor, keywords, hits, referurl, isrefer,
                istj, ispic, showtype, picsmall, picsmall2, picsmall3, isshow, tvurl,
                edittime, sortid, inshowid);
            string inputvalue = "";
            inputvalue = Up1.Picids;
            // Uploaded pictures are linked to this info record only when the uploader reports ids.
            if (inputvalue != "")
            {
                Mvc_infopicbll.UpdateInfoid(inshowid, inputvalue);
            }
            // One posted pagevalue (or none) is used unless a non-zero eachpage is posted; several
            // pagevalue ids are used as they are. Examples: pagevalue "4" with eachpage "7" gives
            // "7"; "4" alone gives "4"; "4,6" gives "4,6".
            string editionnames = "0";
            string neweditionid = "0";
            if (Request.Form["eachpage"] != null && Request.Form["eachpage"].ToString() != "")
            {
                neweditionid = Fun.haorep(Request.Form["eachpage"].ToString());
            }
            string editionid = "0";
            if(Request.Form["pagevalue"]!=null && Request.Form["pagevalue"].ToString()!="")
            {
                editionid = Fun.haorep(Request.Form["pagevalue"].ToString());
            }
                string thiseditionid = editionid;
                string[] thiseditionlist = thiseditionid.Split(',');
                int thislength = thiseditionlist.Length;
                if (thislength == 1)
                {
                    editionnames = editionid;
                    if (neweditionid != "0")
                    {
                        editionnames = neweditionid;
                    }
                }
                else
                {
                    editionnames = neweditionid;
                    if (editionid != "0")
                    {
                        editionnames = editionid;
                    }
                }
                // An item must sit on at least one edition; with none, the lock is released and
                // the user is sent to the list page.
                if (editionnames == "0")
                {
                    Response.Write("<script>alert('" + Share.BkType.Pagename + "不能为空！');this.location.href='Newsmanage.aspx';</script>");
                    Fun.SetCache_Minute("addoredit_news", "");
                    Response.End();
                }
                int qiclid = 0;
                if (Request.Form["qiclid_txt"] != null && Request.Form["qiclid_txt"].ToString() != "")
                {
                    qiclid = Fun.Toint(Request.Form["qiclid_txt"].ToString());
                }
                E_newsbll nbll = new E_newsbll();
                // For BkType id 0 the news row is updated only with a non-negative class; classid
                // starts at 0, so only a posted negative value stops it.
                if (Share.BkType.Id == 0)
                {
                    if (classid >= 0)
                    {
                        nbll.Update(classid, qiclid, inshowid, qiid, issuedate, editionnames, newsid);
                    }
                }
                else
                {
                    nbll.Update(classid, qiclid, inshowid, qiid, issuedate, editionnames, newsid);
                }
            //恢复版面前后链接
            string[] thisedition;
            thisedition = editionnames.Split(',');
            // Each item on each chosen edition gets its previous/next links recomputed, since this
            // edit can change its neighbours. EnewsNext fills the link fields by ref, and empty
            // links are stored as "no".
            foreach (string temp in thisedition)
            {
                string sql6 = "select a.issuedate,a.infoid,b.newsid from e_news as a left join  e_newsban as  b on a.id=b.newsid where b.editionid=@editionid ";
                SqlParameter[] parameters6 = { 
				        new SqlParameter("@editionid",SqlDbType.Int,0)
			        };
                parameters6[0].Value = temp;
                SqlDataReader reader6 = DB.DataReader(sql6, parameters6);
                int newsid6 = 0;
                // inshowid is reused here for each row's info id, so after the loop it holds the
                // last row of the last edition, or 0 if that edition had no rows.
                inshowid = 0;
                int editionid6 = Fun.Toint(temp);
                string sdatetime = "";
                string href1 = "";
                string href2 = "";
                string nexttitle = "";
                while (reader6.Read())
                {
                    string nexthref = "";
                    string prehref = "";
                    sdatetime = reader6[0].ToString();
                    inshowid = Fun.Toint(reader6[1].ToString());
                    newsid6 = Fun.Toint(reader6[2].ToString());
                    E_newsbll.EnewsNext(editionid6, newsid6, sdatetime, ref nexthref, ref prehref, ref nexttitle, ref href2);
                    if (nexthref == "")
                    {
                        nexthref = "no";
                    }
                    if (prehref == "")
                    {
                        prehref = "no";
                    }
                    Mvc_info.Update_News_Href(inshowid, nexthref, prehref, nexttitle, href2);
                }
                reader6.Close();
                reader6.Dispose();
            }

            string turnurl="";
            // The return address is checked again because the hidden field comes back from the
            // browser.
            turnurl = Localurl(fromrefer.Value);
            if (turnurl == "")
            {
                turnurl = "Newsmanage.aspx";
            }
            int infoidvalue = 0;
            int inpartid = 0;
            // With Isintime on and CMS off, the change is mirrored using the ids Showdata stored:
            // the info text, a summary made from the content with tags stripped, HTML decoded,
            // spaces removed and cut by Fun.left to 240, the class, a detail URL built from
            // Mvc_classbll.oneclassen and the edit time, and a picture step.
            if (E_settingbll.Sitesetting.Isintime == 1 && E_settingbll.Sitesetting.Iscms == 0)
            {
                Mvc_newsbll mnbll = new Mvc_newsbll();
                infoidvalue = Fun.Toint(ininfoid_txt.Value);
                inpartid = Fun.Toint(innewsid_txt.Value);
                string infowords = "";
                if (infowords.Length < 5)
                {
                    string messages = HttpUtility.HtmlDecode(Fun.Htmlno(content));
                    infowords = Fun.left(Regex.Replace(messages, " ", ""), 240);
                }
                mnbll.Update_mvcinfo(subtitle, title, jiantitle, content, froms, fromsurl,
                    author, reporter, editer, auditor, keywords, infowords, referurl, isrefer,
                    showtype, picsmall, picsmall2, istv, tvurl,
                    edittime, infoidvalue);

                mnbll.Update(classid, infoidvalue, inpartid);
                string infourl = "";
                string classen = Mvc_classbll.oneclassen(classid);
                infourl = mnbll.detail(classen, edittime.ToString(), inpartid, 1, 0);
                mnbll.Update_Info(infourl, infoidvalue);
                Mvc_info.Makepic(showtype, picsmall, inshowid, infoidvalue);
            }

            // With CMS on and the publish box ticked, the chosen categories go into the session
            // and the lock is released before redirecting to the CMS page. Response.Redirect ends
            // the request, so the messages below are not written.
            if (E_settingbll.Sitesetting.Iscms == 1)
            {

                int iscmsvalue = 0;
                iscmsvalue = Convert.ToUInt16(iscmsfabu.Checked);

                if (iscmsvalue == 1)
                {
                    
                    E_cmssetbll clbll = new E_cmssetbll();
                    Cmsset = clbll.Cmsset;

                    string depth1 = "cmsdepth1";
                    string depth2 = "cmsdepth2";
                    string cata1v = "0";
                    int cata2v = 0;

                    // The first category comes from the select named cmscata_ plus the posted
                    // cmsdepth1 value, so cmsdepth1=2 reads cmscata_2, and a posted cmssel1
                    // overrides it. The second comes from cmscata2_ plus cmsdepth2.
                    string c1d1 = "0";
                    if (Request.Form[depth1] != null)
                    {
                        c1d1 = Request.Form[depth1];
                    }
                    string c1d2 = "0";
                    if (Request.Form[depth2] != null)
                    {
                        c1d2 = Request.Form[depth2];
                    }
                    string selname1 = "cmscata_" + c1d1.ToString();
                    if (Request.Form[selname1] != null && Request.Form[selname1] != "")
                    {
                        cata1v = Fun.rep(Request.Form[selname1].ToString());
                    }
                    if (Request.Form["cmssel1"] != null)
                    {
                        cata1v = Fun.rep(Request.Form["cmssel1"].ToString());
                    }
                    string selname2 = "cmscata2_" + c1d2.ToString();
                    if (Request.Form[selname2] != null && Request.Form[selname2] != "")
                    {
                        cata2v = Fun.Toint(Request.Form[selname2].ToString());
                    }
                    Session["cata1"] = cata1v;
                    Session["cata2"] = cata2v;
                    int thisinfoid = newsid;
                    Fun.SetCache_Minute("addoredit_news", "");
                    if (Data.Bkname == "torvemex")
                    {
                        Response.Redirect("cms/AddNewsGZ.aspx?save=edit&newsid=" + thisinfoid);
                    }
                    else
                    {
                        Response.Redirect("CmsIntime.aspx?newsid=" + thisinfoid);
                    }
                    
                    Response.End();
                }
                
            }

            // Splitting an empty id list still yields one element, so fewer than 3 includes no
            // uploads at all. In mode 2, the three-picture mode, that gives a plain warning with a
            // return link instead of the alert and redirect.
            string turnvalue = inputvalue;
            string[] inputvalues = turnvalue.Split(',');
            int strn = inputvalues.Length;
            if (strn < 3)
            {
                if (showtype == 2)
                {
                    Fun.SetCache_Minute("addoredit_news", "");
                    Response.Write("新闻修改成功！您选择的是三图显示模式，但是您内容图片上传太少！  <a href=\"" + HttpUtility.HtmlAttributeEncode(turnurl) + "\">返回</a>");
                }
                else
                {
                    Fun.SetCache_Minute("addoredit_news", "");
                    // The charset comes from Fun.Webcode so the alert text is decoded correctly.
                    Response.Write("<!doctype html><html><head><meta charset=\""+Fun.Webcode+"\"></head><body><script type=\"text/javascript\">alert('新闻修改成功！');window.location.href='" + HttpUtility.JavaScriptStringEncode(turnurl) + "';</script></body></html>");
                    } 
                
            }
            else
            {
                Fun.SetCache_Minute("addoredit_news", "");
                Response.Write("<!doctype html><html><head><meta charset=\"" + Fun.Webcode + "\"></head><body><script type=\"text/javascript\">alert('新闻修改成功！');window.location.href='" + HttpUtility.JavaScriptStringEncode(turnurl) + "';</script></body></html>");
            }
            Response.End();
        }
        /// <summary>
        /// Site web directory handed to the upload controls.
        /// </summary>
        protected string Webd()
        {
            return Fun.Webdirectory;
        }
        /// <summary>
        /// Resolves the url against the current request and returns the input unchanged only when
        /// the result is http or https on the same host, compared case-insensitively. Null, other
        /// hosts and other schemes such as javascript: give Newsmanage.aspx; a relative path like
        /// "/admin/Newsmanage.aspx?page=2" is kept.
        /// </summary>
        private string Localurl(string url)
        {
            Uri target;
            if (url != null && Uri.TryCreate(Request.Url, url, out target)
                && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
                && string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase))
            {
                return url;
            }
            return "Newsmanage.aspx";
        }
    }
}
