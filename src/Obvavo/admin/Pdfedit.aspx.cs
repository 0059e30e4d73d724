/*
 * Edits or deletes one E_pdf task. Each request, postbacks included, gives the pdfpath_txt upload
 * control the web directory and the PDF flag, and reads the E_type setting. On first load the page
 * stores the referring URL in a hidden field, handles action=del through E_pdfbll.Del, or fills
 * the form with Showdata. Edit_Click sends the form values to E_pdfbll.Update and sends the
 * browser back to the stored referrer. Returnurl limits that referrer to relative paths or http(s)
 * URLs on the current host, with Pdfmanage.aspx as the fallback.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Obvavo.admin
{
    public class Pdfedit : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected Obvavo.admin.controls.Date_Qi Date_Qi1;
        protected TextBox pname_txt;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Obvavo.admin.controls.Uponenopostpic pdfpath_txt;
        protected Literal isextract_txt;
        protected HiddenField action_txt;
        protected HiddenField id_txt;
        protected HiddenField fromrefer;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        public Admin Master
        {
            get { return (Admin)base.Master; }
        }	
    	public int typeid;	
        protected void Page_Load(object sender, EventArgs e)
        {		
    		// Set before the postback check, so the upload control is configured on every request,
    		// not just the first.
    		string webD = Webd();
    		pdfpath_txt.Webd = webD;		
    		pdfpath_txt.Ispdf = "1";
    		
    		typeid=Mvcbll.E_settingbll.Sitesetting.E_type;
    		
            if (!IsPostBack)
            {
    		    // The client-side checkform must return true before the button submits.
    		    Add.Attributes.Add("onclick","return checkform();");
                Literal1.Text = "PDF任务修改";

                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();
                }
                string fromurl = "Pdfmanage.aspx";
                if (Request.UrlReferrer != null)
                {
                    fromurl = Request.UrlReferrer.ToString();
                }
                // The referrer is kept in a hidden field because, on the postback,
                // Request.UrlReferrer would be this page itself.
                fromrefer.Value = fromurl;

                //返回修改数据所用的id
                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                //删除
                if (action == "del" && id != 0)
                {
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "Pdfmanage.aspx");
                    Mvcbll.E_pdfbll Pdfs1 = new Mvcbll.E_pdfbll();
                    int dels1;
                    // Del returning 1 means success. Any other value shows the failure alert. Both
                    // paths end the response.
                    dels1 = Pdfs1.Del(id);
                    if (dels1 == 1)
                    {
                        Response.Write("<script>alert('PDF任务删除成功！');this.location.href='Pdfmanage.aspx';</script>");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("<script>alert('由于本版还有内容存在，PDF任务没有删除成功！');this.location.href='Pdfmanage.aspx';</script>");
                        Response.End();
                    }
                }
                
                // When no row matches the id (including a missing id, which is 0), Showdata leaves
                // the form empty.
                Showdata(id);
            }
        }	
        /// <summary>
        /// Loads one E_pdf row into the form and the issue selector, and shows its processed state.
        /// The reader is closed after the single Read.
        /// </summary>
        protected void Showdata(int id)
        {
            string sqlstr = "select qiid,editionid,pname,pcontent,pdfpath,isextract,textpath,addtime from E_pdf where id=" + id.ToString();
            SqlDataReader Pdf = FeiShareLibrary.DB.DataReader(sqlstr, null);
            if (Pdf.Read())
            {
                id_txt.Value = id.ToString();
                Date_Qi1.Qi =  FeiShareLibrary.Fun.Toint(Pdf["qiid"].ToString());
    			
    			Date_Qi1.Editionid=Pdf["editionid"].ToString();
                pname_txt.Text = Pdf["pname"].ToString();
    			pdfpath_txt.Picurl = Pdf["pdfpath"].ToString();
    			
                bool isextract;
                // A NULL isextract counts as not processed. Otherwise the value is converted to
                // bool.
                if (Pdf["isextract"] == DBNull.Value)
                {
                    isextract = false;
                }
                else
                {
                    isextract = Convert.ToBoolean(Pdf["isextract"]);
                }
                if (isextract)
                {
                    isextract_txt.Text = "<span style=\"color:#108400;\">已处理</span>";
                }
                else
                {
                    isextract_txt.Text = "<span style=\"color:red;\">未处理</span>";
                }            
            }
            Pdf.Close();
            Pdf.Dispose();
        }
        /// <summary>
        /// Collects the form and posted selector values and passes them to E_pdfbll.Update for the
        /// id kept in id_txt, then redirects.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit", null);
            int id = 0;
            id = FeiShareLibrary.Fun.Toint(id_txt.Value);
    		
    		int qiid = 0;
            // The issue comes straight from the posted qi_sel field. If it is missing or empty it
            // stays 0, and non-numeric text makes int.Parse throw.
            if ((Request.Form["qi_sel"] != null) && (Request.Form["qi_sel"].ToString()!=""))
            {
    		  qiid =int.Parse(Request.Form["qi_sel"].ToString());            
            }
    		
    		int eachpage = 0;			
            if ((Request.Form["eachpage"] != null)&&(Request.Form["eachpage"].ToString()!=""))
            {
    		  eachpage = FeiShareLibrary.Fun.Toint(Request.Form["eachpage"].ToString());          
            }
    		
            string pname = "";
            pname = pname_txt.Text;

            // pcontent, addtime and isextract are passed to Update as empty strings and 0.
            string pcontent = "";
    		
    		string pdfpath ="";
            pdfpath = pdfpath_txt.Picurl;
    			
    		string addtime = "";
    		
    		int isextract =0;
    									
            Mvcbll.E_pdfbll Pdfs = new Mvcbll.E_pdfbll();
            Pdfs.Update(qiid,eachpage,pname, pcontent, pdfpath, addtime,isextract, id);
            string fromurl = "";
            fromurl = Returnurl(fromrefer.Value);
            if (fromurl == "")
            {
                fromurl = "Pdfmanage.aspx";
            }
            // The URL is escaped with JavaScriptStringEncode so it stays inside the single-quoted
            // JavaScript string.
            Response.Write("<script>alert('PDF任务修改成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(fromurl) + "';</script>");
        }
        private string Returnurl(string url)
        {
            Uri uri;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri))
            {
                return "Pdfmanage.aspx";
            }
            if (uri.IsAbsoluteUri)
            {
                if ((uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) || !string.Equals(uri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase))
                {
                    return "Pdfmanage.aspx";
                }
            }
            else if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
            {
                return "Pdfmanage.aspx";
            }
            return url;
        }
    	protected string Webd()
        {
            return FeiShareLibrary.Fun.Webdirectory;
        }
    }
}
