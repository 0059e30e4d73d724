/*
 * Loads one mvc_companyinfo row by id into a Mvc_companyinfo model, copying six contact fields as
 * text.
 */
using System.Data;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// 公司信息 (mvc_companyinfo)
    /// </summary>
    public class Mvc_companyinfobll
    {
        public Mvcmode.Mvc_companyinfo Mvc_companyinfo(int id)
        {
            DataRow dr = DB.ExeDataRow("select * from mvc_companyinfo where id=" + id, null);
            Mvcmode.Mvc_companyinfo m = new Mvcmode.Mvc_companyinfo();
            // With no matching row the model is returned just as constructed, so callers get an
            // object, not null.
            if (dr != null)
            {
                m.Companyname = dr["companyname"].ToString();
                m.Address = dr["address"].ToString();
                m.Postcode = dr["postcode"].ToString();
                m.Tel = dr["tel"].ToString();
                m.Fax = dr["fax"].ToString();
                m.Email = dr["email"].ToString();
            }
            return m;
        }
    }
}
