using System;
using System.Data.SqlClient;
using Mvcbll;
using FeiShareLibrary;
namespace Obvavo.admin
{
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

            // Viewing needs "haosee". Delete needs "haodel" and saving needs "haoedit".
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
                    // Only a return value of 1 counts as deleted. Any other value is reported to
                    // the user as the card being in use.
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
         
            // There is no WHERE or ORDER BY, so the fields come from whichever row the reader
            // returns first.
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

            // The number is put in the textbox so the save postback sends it back to Edit_Click.
            this.cardnum_txt.Text = cardnum;

            E_cardbll s1 = new E_cardbll();
            // A duplicate here only shows a warning. Nothing is saved until Edit_Click.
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




            // The card number must be exactly 8 characters. An empty or hand-edited value of
            // another length blocks the save.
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
                // Convert.ToDecimal parses with the current culture and throws on empty,
                // non-numeric or overflowing text. Any of these ends up in the catch.
                cardfee = System.Convert.ToDecimal(this.cardfee_txt.Text);
            }
            catch
            {
                this.fee_msg.Text = "<span style=\"color:red\">请输入数字！</span>";
                // The fee is checked even when the card number failed, so both error messages can
                // show at once.
                source = 0;
            }



            if (source == 1)
            {             

                E_cardbll edber = new E_cardbll();

                // The duplicate check runs again at save time because the number may have been
                // edited or taken since it was generated.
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
}
