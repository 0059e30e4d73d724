/*
 * Pushes one local news item to an external CMS API and shows the outcome. After the admin login
 * check, the newsid and save mode from the query string pick the API method. A delete request
 * sends only the item's document code. Add and edit requests load the item, turn its fields into
 * FieldDoOut entries inside an AddNewsMode, serialize that to JSON and post it with the app key
 * and secret. After a successful add, the docCode returned by the API is saved back to the record,
 * and the HTML message with the raw reply goes into Literal1.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Globalization;
using FeiShareLibrary;
using System.Security.Cryptography;
using System.ComponentModel;

namespace Obvavo.admin.cms
{
    public partial class AddNewsGZ : System.Web.UI.Page
    {
        public int Newsid = 0;
        public int Infoid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs the admin login check before any query value is read.
            Mvcbll.Checklogin checklogin = new Mvcbll.Checklogin();
            checklogin.Admincheck();


            //新闻ID
            if (Request.QueryString["newsid"] != null)
            {
                // int.Parse throws on a non-numeric newsid. Without a newsid, Newsid stays 0,
                // nothing is posted and Literal1 is left empty.
                Newsid = int.Parse(Request.QueryString["newsid"].ToString());
            }

            string urls = Fun.Webdirectory + Fun.ManageDirectory + "/Newsadd.aspx";


            // The from value becomes the return link only when Fun.Islocalurl accepts it. It is
            // HTML-attribute-encoded because it is placed inside an href.
            if (Request.QueryString["from"] != null && Fun.Islocalurl(Request.QueryString["from"].ToString()))
            {
                urls = HttpUtility.HtmlAttributeEncode(Request.QueryString["from"].ToString());
            }

            string savetype = "";

            if (Request.QueryString["save"] != null)
            {
                savetype = Request.QueryString["save"].ToString();
            }


            String tips = "";
            if (Newsid > 0)
            {
                Mvcmode.InCmsApiConfig apiConfig = new Mvcmode.InCmsApiConfig();
                // Connection settings come from InCmsApiConfigbll.ApiConfig, which replaces the
                // instance created on the line above at once.
                apiConfig = Mvcbll.InCmsApiConfigbll.ApiConfig;
                String apiURL = apiConfig.apiURL;
                String apiVERSION = apiConfig.apiVERSION;
                String appkey = apiConfig.Appkey;
                String appsecret = apiConfig.Appsecret;
                string orgCode = apiConfig.orgCode;
                string classifyCode = apiConfig.classifyCode;



                // Method by save mode: edit posts /updateDocInfo, del posts /queryLogs, and any
                // other value posts /addDoc. Edit and del also point the return link at the news
                // list page.
                String apimethod = "/addDoc";
                if (savetype == "edit")
                {
                    apimethod = "/updateDocInfo";
                    urls = Fun.Webdirectory + Fun.ManageDirectory + "/Newsmanage.aspx";
                }
                if (savetype == "del")
                {
                    apimethod = "/queryLogs";
                    urls = Fun.Webdirectory + Fun.ManageDirectory + "/Newsmanage.aspx";

                }

                String Doccode = "";

                if (savetype == "del")
                {

                    // The stored document code is the only parameter sent besides the credentials.
                    Doccode = Mvcbll.E_newsbll.Doccode(Newsid);

                    Mvccom.XmlData XmlData = new Mvccom.XmlData();
                    XmlData.SetValue("appKey", appkey); //授权用户名
                    XmlData.SetValue("appSecret", appsecret); //授权密码
                    XmlData.SetValue("docCode", Doccode);





                    // GetValues returns the parameters in a SortedDictionary, so they reach the
                    // post ordered by key.
                    SortedDictionary<string, object> sArray = XmlData.GetValues();



                    // The URL is apiURL, then "/api", then apiVERSION, then the method path, with
                    // no separator added between them.
                    String apiuri = apiURL + "/api" + apiVERSION + apimethod;



                    int timeout = 6;

                    // Posts the parameters with a timeout of 6 and utf-8 encoding; HttpService
                    // decides what the true flag does.
                    string reply = Mvccom.HttpService.Post(sArray, apiuri, true, timeout, "utf-8");


                    // The delete message is shown whatever the reply contains, and the reply text
                    // is appended as-is.
                    tips = "<p class=\"succms\"><span></span>新闻删除成功！ <a href=\"" + urls + "\" >返回</a></p>";
                    tips += "<p><br>返回提示信息：<br>" + reply + "</p>";
                }
                if (savetype != "del")
                {
                    DateTime nowtime = DateTime.Now;

                    Mvcmode.E_news model = new Mvcmode.E_news();
                    model = Mvcbll.E_newsbll.GetNewsIntimes(Newsid);

                    //小图
                    if (model.Picsmall.Length > 12)
                    {
                        model.Picsmall = Fun.PaperWebUrl + model.Picsmall;
                    }

                    // Rewrites image sources that start with "/" + Fun.Savedata + "/" so that
                    // Fun.PaperWebUrl takes the place of the leading slash.
                    string NewsContent = model.Content.Replace("src=\"/" + Fun.Savedata + "/", "src=\"" + Fun.PaperWebUrl + Fun.Savedata + "/");

                    model.Content = NewsContent;



                    // Infoid is kept for UpdateDoccode after a successful add.
                    Infoid = model.Infoid;

                    // Today's date as yyyyMMdd digits (invariant culture, hyphens removed), joined
                    // with the news id to form siteid.
                    string keys = nowtime.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo).Replace("-", "");
                    string siteid = keys + ":" + Newsid;
                    string siteids = Fun.Encrypt_Pass();
                    Mvccom.CmsPass.Enpass(siteid, siteids);//回调地址
                    string typeCode = "04afb6bf9edb40a890f687fbf12c12be";

                    // Nine entries follow. Each holds the CMS field code, an English name, a
                    // Chinese label, the shared typeCode and the item's value, and des is left
                    // unset.
                    List<FieldDoOut> lists = new List<FieldDoOut>();
                    FieldDoOut field = new FieldDoOut();
                    //作者
                    field.code = "5c9c70484ab64cde91733f61b090b66d";
                    field.name = "author";
                    field.expla = "作者";
                    field.typeCode = typeCode;
                    field.content = model.Author;
                    lists.Add(field);

                    //记者
                    FieldDoOut field1 = new FieldDoOut();
                    field1.code = "47fde27c5cbb4306805c0261f8038bd6";
                    field1.name = "reporter";
                    field1.expla = "记者";
                    field1.typeCode = typeCode;
                    field1.content = model.Reporter;
                    lists.Add(field1);

                    //小图
                    FieldDoOut field1c = new FieldDoOut();
                    field1c.code = "217c7a937ef0456e9dcc21522590a8f0";
                    field1c.name = "picsmall";
                    field1c.expla = "小图";
                    field1c.typeCode = typeCode;
                    field1c.content = model.Picsmall;
                    lists.Add(field1c);

                    //标题
                    FieldDoOut field2 = new FieldDoOut();
                    field2.code = "a6bffc4be495424dac07a7e5612c439b";
                    field2.name = "title";
                    field2.expla = "标题";
                    field2.typeCode = typeCode;
                    field2.content = model.Title;
                    lists.Add(field2);

                    //兼题
                    FieldDoOut field3 = new FieldDoOut();
                    field3.code = "13c055b7a3b542cda2c80a8e960098b6";
                    field3.name = "jiantitle";
                    field3.expla = "兼题";
                    field3.typeCode = typeCode;
                    field3.content = model.Jiantitle;
                    lists.Add(field3);

                    //副总标题
                    FieldDoOut field4 = new FieldDoOut();
                    field4.code = "7a66fd6c0e9941429eb335d2a8a8420e";
                    field4.name = "subtitle";
                    field4.expla = "副标题";
                    field4.typeCode = typeCode;
                    field4.content = model.SubTitle;
                    lists.Add(field4);


                    //正文
                    FieldDoOut field5 = new FieldDoOut();
                    field5.code = "193ffa74bb414dfaa71da138223f33cd";
                    field5.name = "newsdetail";
                    field5.expla = "正文";
                    field5.typeCode = typeCode;
                    field5.content = model.Content;
                    lists.Add(field5);

                    //新闻来源
                    FieldDoOut field6 = new FieldDoOut();
                    field6.code = "c92a73184aea4b4b9485aa75651df743";
                    field6.name = "news_source";
                    field6.expla = "新闻来源";
                    field6.typeCode = typeCode;
                    field6.content = model.Froms;
                    lists.Add(field6);

                    //发布时间
                    FieldDoOut field8 = new FieldDoOut();
                    field8.code = "faac0f3dbc4e443890907dd2f558a632";
                    field8.name = "fabutime";
                    field8.expla = "发布时间";
                    field8.typeCode = typeCode;
                    // Edittime.ToString() uses the current culture's format, not the serializer's
                    // DateFormatString, because the value is already a string when serialized.
                    field8.content = model.Edittime.ToString();
                    lists.Add(field8);


                    AddNewsMode model1 = new AddNewsMode();


                    model1.orgCode = orgCode;
                    model1.title = model.Title;
                    model1.classifyCode = classifyCode;
                    List<String> searchkey = new List<String>();
                    // The whole Keywords string becomes a single search key, not one key per word.
                    string[] demokeys = { model.Keywords };
                    searchkey = new List<String>(demokeys);
                    Doccode = model.Doccode;
                    // An item that already has a docCode sends no search keys, because
                    // NullValueHandling.Ignore drops the null and searchKeys is left out of the
                    // JSON. When docCode is empty, DefaultValueHandling.Ignore and
                    // [DefaultValue("")] leave docCode out instead.
                    if (Doccode != "")
                    {
                        searchkey = null;
                    }
                    model1.docCode = Doccode;
                    model1.searchKeys = searchkey;
                    model1.fieldsList = lists;
                    Mvccom.XmlData XmlData = new Mvccom.XmlData();
                    XmlData.SetValue("appKey", appkey); //授权用户名
                    XmlData.SetValue("appSecret", appsecret); //授权密码








                    // Nulls and values equal to their [DefaultValue] are left out. The date
                    // settings have no effect here because AddNewsMode and FieldDoOut hold only
                    // strings and lists.
                    var jsetting = new Newtonsoft.Json.JsonSerializerSettings();
                    jsetting.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                    jsetting.DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore;
                    jsetting.DateFormatHandling = Newtonsoft.Json.DateFormatHandling.MicrosoftDateFormat;
                    jsetting.DateFormatString = "yyyy-MM-dd HH:mm:ss";



                    var result = Newtonsoft.Json.JsonConvert.SerializeObject(model1, Newtonsoft.Json.Formatting.Indented, jsetting);














                    // The JSON document is sent as one form parameter, paramsContent, next to
                    // appKey and appSecret.
                    XmlData.SetValue("paramsContent", result);



                    SortedDictionary<string, object> sArray = XmlData.GetValues();



                    string apiuri = apiURL + "/api" + apiVERSION + apimethod;



                    int timeout = 6;


                    string reply = Mvccom.HttpService.Post(sArray, apiuri, true, timeout, "utf-8");





                    // 读取返回信息

                    Dictionary<string, Object> jsonData = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, Object>>(reply);

                    // Reads the reply as a JSON object; a reply that is not JSON or has no
                    // "result" key throws. Only a "success" result on a non-edit request takes the
                    // docCode branch, and every other case shows the modify-success text with the
                    // raw reply.
                    if ((string)jsonData["result"] == "success" && savetype != "edit")
                    {

                        // datas is written back to JSON with ToString and parsed again as a
                        // dictionary so its docCode string can be read.
                        Dictionary<string, Object> jsonDatas = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, Object>>(jsonData["datas"].ToString());
                        string docCode = (String)jsonDatas["docCode"];

                        // Stores the returned docCode on the info record, then calls UpdateIntime
                        // for the news id.
                        Mvcbll.Mvc_info.UpdateDoccode(docCode, Infoid);
                        Mvcbll.Mvc_info.UpdateIntime(Newsid);


                        tips = "<p class=\"succms\"><span></span>新闻同步添加成功！ <a href=\"" + urls + "\" >返回</a></p>";
                        tips += "<p><br>返回提示信息：<br>" + reply + "</p>";


                    }
                    else
                    {
                        tips = "<p class=\"succms\"><span></span>新闻同步修改成功！ <a href=\"" + urls + "\" >返回</a></p>";
                        tips += "<p><br>返回提示信息：<br>" + reply + "</p>";
                    }

                }

            }



            // Stays empty when no newsid was given.
            Literal1.Text = tips;

        }
    }

    /// <summary>
    /// One entry of fieldsList. Json.NET writes each property under its own lower-case name, and
    /// the unset des is dropped as null.
    /// </summary>
    public class FieldDoOut
    {

        /// <summary>
        /// 字段code
        /// </summary>
        public string code
        {
            get;
            set;
        }


        /// <summary>
        /// 字段英文名称
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 字段中文名称
        /// </summary>
        public string expla
        {
            get;
            set;
        }

        /// <summary>
        /// 对象类型
        /// </summary>
        public string typeCode
        {
            get;
            set;
        }
        public string des
        {
            get;
            set;
        }

        public string content
        {
            get;
            set;
        }
    }
    //主题结构
    public class AddNewsMode
    {

        /// <summary>
        /// 文档主键
        /// </summary>		
        private string _docCode;
        /// <summary>
        /// With DefaultValueHandling.Ignore, an empty docCode is left out of the JSON.
        /// </summary>
        [DefaultValue("")]
        public string docCode
        {
            set { _docCode = value; }
            get { return _docCode; }
        }
        /// <summary>
        /// 文章标题
        /// </summary>		
        private string _title;
        public string title
        {
            set { _title = value; }
            get { return _title; }
        }
        /// <summary>
        /// 接收机构编码
        /// </summary>		
        private string _orgCode;
        public string orgCode
        {
            set { _orgCode = value; }
            get { return _orgCode; }
        }
        /// <summary>
        /// 栏目编号
        /// </summary>		
        private string _classifyCode;
        public string classifyCode
        {
            set { _classifyCode = value; }
            get { return _classifyCode; }
        }
        /// <summary>
        /// 关键词
        /// </summary>		
        private List<String> _searchKeys;
        /// <summary>
        /// A null list is left out of the JSON, which is the case for items that already have a
        /// docCode.
        /// </summary>
        [DefaultValue(null)]
        public List<String> searchKeys
        {
            set { _searchKeys = value; }
            get { return _searchKeys; }
        }
        /// <summary>
        /// 主题字段
        /// </summary>		
        private List<FieldDoOut> _fieldsList;

        public List<FieldDoOut> fieldsList
        {
            set { _fieldsList = value; }
            get { return _fieldsList; }
        }

    }


    /// <summary>
    /// Same members and attributes as AddNewsMode.
    /// </summary>
    public class datas
    {

        /// <summary>
        /// 文档主键
        /// </summary>		
        private string _docCode;
        [DefaultValue("")]
        public string docCode
        {
            set { _docCode = value; }
            get { return _docCode; }
        }
        /// <summary>
        /// 文章标题
        /// </summary>		
        private string _title;
        public string title
        {
            set { _title = value; }
            get { return _title; }
        }
        /// <summary>
        /// 接收机构编码
        /// </summary>		
        private string _orgCode;
        public string orgCode
        {
            set { _orgCode = value; }
            get { return _orgCode; }
        }
        /// <summary>
        /// 栏目编号
        /// </summary>		
        private string _classifyCode;
        public string classifyCode
        {
            set { _classifyCode = value; }
            get { return _classifyCode; }
        }
        /// <summary>
        /// 关键词
        /// </summary>		
        private List<String> _searchKeys;
        [DefaultValue(null)]
        public List<String> searchKeys
        {
            set { _searchKeys = value; }
            get { return _searchKeys; }
        }
        /// <summary>
        /// 主题字段
        /// </summary>		
        private List<FieldDoOut> _fieldsList;

        public List<FieldDoOut> fieldsList
        {
            set { _fieldsList = value; }
            get { return _fieldsList; }
        }

    }
}
