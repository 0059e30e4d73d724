/*
 * Admin maintenance page that fills in the pagename, newstitle and issuedate columns of e_ping
 * rows whose pagename is empty. Each such row gets its class name from editionid, its title from
 * newsid and its issue date from qiid, and the three values are written back by Update. Rows that
 * already have a pagename are left untouched. The session timeout and both command timeouts are
 * raised for this long pass over the table.
 */
namespace Obvavo.admin
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Mvcbll;
	using FeiShareLibrary;

	/// <summary>
	///		Update_ping 的摘要说明。
	/// </summary>
	public class Update_Ping : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;

		#region 页面加载处理
		protected void Page_Load(object sender, System.EventArgs e)
		{
			Checklogin cl = new Checklogin();
			cl.Admincheck();

			Response.Write("正在更新……");
			Response.Flush();

			//设置超时时间
			Session.Timeout=99999;
			string sql = "select id,qiid,editionid,newsid,pagename,newstitle,issuedate from  e_ping ";
			int Time_Out = 9999;
			int qiid=0,editionid=0,newsid=0;
			string pagename;
			System.Data.SqlClient.SqlDataReader dr;
			dr = DB.DataReader(sql, null, Time_Out);
			int id=0;
			string classname="";
			string newstitle="";
			string issuedate="";
			while (dr.Read())
			{
				id=(Fun.Toint(dr["id"].ToString()));
				qiid=(Fun.Toint(dr["qiid"].ToString()));
				editionid=(Fun.Toint(dr["editionid"].ToString()));
				newsid=(Fun.Toint(dr["newsid"].ToString()));
				pagename=dr["pagename"].ToString();
				// Only empty page names are processed. If the edition lookup returns an empty
				// class name, the row stays empty and is processed again on the next run.
				if (pagename.Length<1)
				{
					// These are reset for each row so values from the previous row never carry
					// over when an id is zero.
					classname="";
					newstitle="";
					issuedate="";
					// An id of zero or less skips its lookup and leaves that column as an empty
					// string.
					if (editionid>0)
					{
						classname=E_pageclassbll.Classn_edition(editionid);
					}
					if (newsid>0)
					{
						newstitle=E_newsbll.Newstitle(newsid);
					}
					if (qiid>0)
					{
						issuedate=E_eachqibll.Issuedate(qiid);
					}
					// The class name from the edition lookup is what gets stored in the pagename
					// column.
					Update(classname,newstitle,issuedate,id);
				}
			}
			dr.Close();
			dr.Dispose();

			Response.Write("更新完成!");
		}

		/// <summary>
		/// Declared parameter sizes are 30 for pagename, 250 for newstitle and 30 for issuedate.
		/// The update uses the same 9999 timeout as the read.
		/// </summary>
		protected int Update(string pagename,string newstitle,string issuedate,int id)
		{
			int flag;

			int Time_Out=9999;
			string sqlstr="update [e_ping]  set  [pagename]=@pagename,[newstitle]=@newstitle,[issuedate]=@issuedate  where id=@id ";
			System.Data.SqlClient.SqlParameter[] parms = new System.Data.SqlClient.SqlParameter[]
				{
					new System.Data.SqlClient.SqlParameter("@pagename",System.Data.SqlDbType.NVarChar,30),
					new System.Data.SqlClient.SqlParameter("@newstitle",System.Data.SqlDbType.NVarChar,250),
					new System.Data.SqlClient.SqlParameter("@issuedate",System.Data.SqlDbType.VarChar,30),
					new System.Data.SqlClient.SqlParameter("@id",System.Data.SqlDbType.Int,4)
				};
			parms[0].Value = pagename;
			parms[1].Value = newstitle;
			parms[2].Value = issuedate;
			parms[3].Value = id;
			flag = DB.ExecuteNonQuery(sqlstr,parms,Time_Out);
			return flag;
		}
		#endregion
	}
}
