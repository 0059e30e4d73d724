// 替身 (stand-in): 支付宝即时到账接口 (create_direct_pay_by_user) 的 SDK 类 Com.Alipay.Service.
// 与 SDK 一样按 Config/Alipay.config 补全参数并签名 (MD5), 生成提交到支付宝网关的表单; 但这里不能连接支付宝:
// 表单不提交, 页面说明这是替身. 支付宝永远不会通知付款, 订单保持未付款.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using FeiShareLibrary;

namespace Com.Alipay
{
    public class Service
    {
        public string Create_direct_pay_by_user(SortedDictionary<string, string> sParaTemp)
        {
            sParaTemp.Add("service", "create_direct_pay_by_user");
            sParaTemp.Add("partner", Config.Partner);
            sParaTemp.Add("seller_email", Config.Seller_email);
            sParaTemp.Add("_input_charset", Config.Input_charset);
            sParaTemp.Add("return_url", Config.Return_url);
            sParaTemp.Add("notify_url", Config.Notify_url);
            var para = sParaTemp.Where(p => p.Value != "").ToList();
            string sign = Fun.Md5(string.Join("&", para.Select(p => p.Key + "=" + p.Value)) + Config.Key);
            StringBuilder html = new StringBuilder("<form id=\"alipaysubmit\" action=\"https://mapi.alipay.com/gateway.do?_input_charset=" + Config.Input_charset + "\" method=\"get\">");
            foreach (var p in para)
            {
                html.Append("<input type=\"hidden\" name=\"" + p.Key + "\" value=\"" + HttpUtility.HtmlAttributeEncode(p.Value) + "\" />");
            }
            // The SDK ends its form with a script that submits it at once; here no script is
            // added, so nothing reaches the gateway.
            html.Append("<input type=\"hidden\" name=\"sign\" value=\"" + sign + "\" /><input type=\"hidden\" name=\"sign_type\" value=\"" + Config.Sign_type + "\" /></form>");
            return html.Append("支付宝接口的替身: 已生成付款请求, 不会提交到支付宝, 订单仍未付款。").ToString();
        }
    }
}
