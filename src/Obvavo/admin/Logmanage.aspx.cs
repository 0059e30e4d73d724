using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using System.Collections.Generic;
using Mvcbll;
using Mvcmode;
using FeiShareLibrary;
using Mvccom;
namespace Obvavo.admin
{
    /*====类说明========
    * 类名： Logmanage
    * 功能： 日志管理
    * 修改日期：2013-04-26
    *================*/
    public partial class Logmanage : System.Web.UI.Page
    {

        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        public string keyword = "";
        public string pagemsg = "";
        public string Logtype = "";
        public int total;
        #region 初始化,绑定及各方法事件
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
                DataToSource(0);

            }
        }
        /// <summary>
        /// 列表状态绑定
        /// </summary>
        /// <param name="inp"></param>
        private void DataToSource(int inp)
        {
            int pgap = 1;
            if (Request.QueryString["pg"] != null)
            {
                pgap = short.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0)
            {
                pgap = inp;
            }
            if (Request.QueryString["tl"] != null)
            {
                this.total = int.Parse(Request.QueryString["tl"].ToString());
            }
            string logtype = "1";           
            if (Request.QueryString["logtype"] != null)
            {
                logtype = Fun.haorep(Request.QueryString["logtype"].ToString());
            }
            this.Logtype = logtype;





            int pgSize = 32;


            List<Mvc_log> li = new List<Mvc_log>();


            string getfile = "Logmanage.aspx";

            Mvc_logbll.Pagelist(pgap, getfile, logtype, ref li, ref this.total, ref pagemsg);

  




            //绑定        
            try
            {
                this.Repeater1.DataSource = li;
                this.Repeater1.DataBind();

            }
            catch
            {
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }



            int pagecount = 0;

            pagecount = Math.Abs(this.total / pgSize * -1) + ((this.total % pgSize == 0) ? 0 : 1);//求总页数

            //获取更多参数供分页获取             
            string reurl = "";

            if (keyword != "")
            {
                string webcode = Fun.Webcode;
                reurl = reurl + "&amp;q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
            }

            if (logtype != "")
            {

                reurl = reurl + "&amp;logtype=" + logtype;

            }

            if (reurl != "")
            {
                reurl = reurl.Substring(5, reurl.Length - 5);
            }


            Showpage sp = new Showpage();
            this.Message.Text = sp.morepages("Logmanage.aspx", pagecount, this.total, pgap, pgSize, reurl);
        }
        #endregion

        #region 分页页码
        protected void Submithao_Click(object sender, EventArgs e)
        {
            this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");


            string getpg = "";
            getpg = this.gopage.Text.ToString();
            if (getpg.Length > 0)
            {
                int getpg1 = Fun.Toint(getpg);
                this.DataToSource(getpg1);
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }


        }
        #endregion
        #region 左截取加...
        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }
        #endregion
        #region 处理内容
        /// <summary>
        /// 处理附加内容
        /// </summary>
        /// <param name="log"></param>
        /// <param name="logid"></param>
        /// <returns></returns>
        protected string Con(object log, object logid)
        {
            string re = "";
            string[] pp = log.ToString().Split('。');
            string page = "";
            page = " <a href=\"javascript:void(0);\" class=\"showfapiao\" onclick=\"show(" + logid.ToString() + ");\"><strong>详细</strong></a>";
            if (pp.Length > 1)
            {
                re = log.ToString().Split('。')[0] + " " + page;
            }
            else
            {
                re = log.ToString() + " " + page;
            }
            return re;
        }
        /// <summary>
        /// 附加内容提示
        /// </summary>
        /// <param name="username"></param>
        /// <param name="tip"></param>
        /// <returns></returns>
        protected string Msg(object username, object tip)
        {
            string re = "";
            if (tip.ToString() != "")
            {
                re = tip.ToString();
            }
            else
            {
                re = username.ToString();
            }


            return re;
        }
        #endregion

        #region 按钮事件

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Search1_Click(object sender, EventArgs e)
        {
            this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
            this.DataToSource(1);
        }

        #endregion 按钮事件

    }

    /*====类说明========
    * 类名： Cardmanage
    * 功能： 充值卡管理
    * 修改日期：2014-07-02
    *================*/
    public partial class Cardmanage : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        public string keyword = "";
        #region 初始化,绑定及各方法事件
        protected void Page_Load(object sender, EventArgs e)
        {

            Mvc_adminjbbll.Verifi("haosee", null);

            if (!IsPostBack)
            {
                this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
                DataToSource(0);

            }
        }
        /// <summary>
        /// 列表状态绑定
        /// </summary>
        /// <param name="inp"></param>
        private void DataToSource(int inp)
        {

            int pgap = 1;
            int total = 0;//取得总记录数
            if (Request.QueryString["pg"] != null)
            {
                pgap = short.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0)
            {
                pgap = inp;
            }
            if (Request.QueryString["tl"] != null)
            {
                total = int.Parse(Request.QueryString["tl"].ToString());
            }

            #region 搜索条件
            string ka = " e_card as a  ";
            string Field = "a.id,a.cardnum,a.cardfee,a.orderid";
            string order = "a.id ";
            int pgSize = 32;
            string Strwhere = " 1=1 ";


            string q = "";
            if (Request.QueryString["q"] != null)
            {
                q = Request.QueryString["q"].Trim().ToString();
            }
            if (q != "")
            {
                keyword = Fun.Urldecode(q);//消除编码对方法的参与影响
            }

            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
            {
                total = 0;
                keyword = Fun.haorep(Request.Form["key"].ToString());

            }



            if (keyword != null && keyword != "")
            {

                Strwhere = Strwhere + " and a.cardnum like  '%" + keyword.Replace("'", "''") + "%' ";

            }


            #endregion



            //绑定
            using (SqlDataReader dr = DB.mfpagedr(ka, Field, order, pgSize, pgap, 1, Strwhere, "a.id"))
            {
                try
                {

                    this.Repeater1.DataSource = dr;
                    this.Repeater1.DataBind();

                }
                catch
                {
                    noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
                }
            }


            int pagecount = 0;
            if (total != 0) //以下条件注:目的是为了减少表的统计查询，提高速度
            {
                total = Int32.Parse(total.ToString());
            }
            else
            {
                string cmdText = "";
                cmdText = "select count(" + order + ") from " + ka + " where " + Strwhere;//注：由join建的视图时，用count(" + order + ") 这种状态，总条数时表的条数，而非视图的总条数
                total = DB.ExecuteScalar(cmdText, null);
            }
            pagecount = Math.Abs(total / pgSize * -1) + ((total % pgSize == 0) ? 0 : 1);//求总页数



            //获取更多参数供分页获取             
            string reurl = "";
            if (keyword != "")
            {
                string webcode = Fun.Webcode;
                reurl = reurl + "&amp;q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));

            }
            if (reurl != "")
            {
                reurl = reurl.Substring(5, reurl.Length - 5);
            }


            Showpage sp = new Showpage();
            this.Message.Text = sp.morepages("Cardmanage.aspx", pagecount, total, pgap, pgSize, reurl);
        }
        #endregion

        #region 分页页码
        protected void Submithao_Click(object sender, EventArgs e)
        {
            this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");


            string getpg = "";
            getpg = this.gopage.Text.ToString();
            if (getpg.Length > 0)
            {
                int getpg1 = Fun.Toint(getpg);
                this.DataToSource(getpg1);
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }


        }
        #endregion

        #region 状态处理部分


        /// <summary>
        /// 是否使用
        /// </summary>
        /// <param name="orderid"></param>
        /// <returns></returns>
        protected string CardState(object orderid)
        {
            string re = "";

            if (Fun.Toint(orderid.ToString()) > 0)
            {
                re = "<span style=\"color:#7ABD54;\">已使用</span>";
            }
            else
            {
                re = "<span  >未使用</span>";
            }
            return re;
        }
        #endregion

        #region 按钮事件

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Search1_Click(object sender, EventArgs e)
        {
            this.Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
            this.DataToSource(1);
        }

        #endregion 按钮事件

    }


    /*====类说明========
    * 类名： CardMake
    * 功能： 充值卡生成
    * 修改日期：2014-07-02
    *================*/
    public partial class CardMake : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }
        #region 初始化，动作等
        protected void Page_Load(object sender, EventArgs e)
        {

            Mvc_adminjbbll.Verifi("haosee", null);

            if (!IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();
                }
                this.Literal1.Text = "充值卡生成";
                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
               
         
                if (action == "del" && id != 0)
                {
                    Mvc_adminjbbll.Verifi("haodel", "Cardmanage.aspx");
                    E_cardbll s1 = new E_cardbll();
                    int re1;
                    re1 = s1.Del(id);
                    if (re1 == 1)
                    {
                        Response.Write("<script>alert('会员卡号删除成功！');this.location.href='Cardmanage.aspx';</script>");
                        Response.End();
                        return;                       
                    }
                    else
                    {
                        Response.Write("<script>alert('由于会员卡号已被使用，系统禁止直接删除！');this.location.href='Cardmanage.aspx';</script>");
                        Response.End();
                    }
                }

            }
        }
        #endregion

        #region 显示数据
        protected void Showdata()
        {
         
            string get = " select cardnum,cardfee,orderid from e_card ";       

            using (SqlDataReader dr = DB.DataReader(get, null))
            {
                if (dr.Read())
                {
                    this.cardnum_txt.Text = dr["cardnum"].ToString();
                    this.cardfee_txt.Text = dr["cardfee"].ToString();
                   
                    int stu = Fun.Toint(dr["orderid"].ToString());
                 

                }
                dr.Close();
                dr.Dispose();
            }
        }

        #endregion

        #region 点击生成
        protected void make_Click(object sender, EventArgs e)
        {
            string cardnum = E_cardbll.Cardnum;

            this.cardnum_txt.Text = cardnum;

            E_cardbll s1 = new E_cardbll();
            if (s1.Ishaveadd(cardnum))
            {
                this.make_msg.Text = "<span style=\"color:red\">重复充值卡号，请重新生成。</span>";
            }
           

        }
        #endregion



        #region 保存充值卡
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoedit", null);
            string cardnum = this.cardnum_txt.Text;//充值卡号            
            decimal cardfee = new Decimal(0); //充值卡金额
            int source = 1;//默认通过验证




            if (cardnum != "" && cardnum.Length == 8)
            {
                source = 1;
            }
            else
            {
                this.make_msg.Text = "<span style=\"color:red\">请先生成卡号。</span>";
                source = 0;
            }


     
            try
            {
                cardfee = System.Convert.ToDecimal(this.cardfee_txt.Text);
            }
            catch
            {
                this.fee_msg.Text = "<span style=\"color:red\">请输入数字！</span>";
                source = 0;
            }



            if (source == 1)
            {             

                E_cardbll edber = new E_cardbll();

                if (edber.Ishaveadd(cardnum))
                {
                    this.make_msg.Text = "<span style=\"color:red\">充值卡号与系统已生成卡号重复，请重新生成。</span>";
                    Fun.Alert("没有保存成功，重复卡号，请重新生成！", this.Page);
                    return;
                }

                int restu = 0;
                restu = edber.Insert(cardnum, cardfee, 0);

                Response.Write("<script>alert('已保存！' );window.location.href='Cardmanage.aspx';</script>");
                Response.End();

            }
           





        }
        #endregion



        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }

    public partial class Update_56 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin logincheck = new Mvcbll.Checklogin();
            logincheck.Admincheck();

            //为所有的数据库加入套用版，免去手动操作;

            string sql = @"

alter table [dbo].[mvc_userreg]   alter column  [packageid] [varchar] (120) COLLATE Chinese_PRC_CI_AS NULL;
alter table [dbo].[mvc_userreg]   alter column [starttime] [varchar] (500) COLLATE Chinese_PRC_CI_AS NULL;
alter table [dbo].[mvc_userreg]   alter column [endtime] [varchar] (500) COLLATE Chinese_PRC_CI_AS NULL;

";

            DB.ExecuteNonQuery(sql, null);


        }
    }
}
