namespace FeiShareLibrary
{
    /// <summary>
    /// 数字的中文大写 (整数部分)
    /// </summary>
    public class Money
    {
        private readonly long number;

        public Money(double amount)
        {
            // The cast drops the fraction toward zero, so 12.9 gives 12.
            number = (long)amount;
        }

        public string Convert()
        {
            const string digits = "零壹贰叁肆伍陆柒捌玖", units = "拾佰仟万拾佰仟亿拾佰仟";
            string s = number.ToString(), result = "";
            for (int i = 0; i < s.Length; i++)
            {
                int d = s[i] - '0', pos = s.Length - 1 - i;
                // units[pos-1] is the unit for digit position pos. Positions 1 to 11 are covered,
                // so numbers can have up to 12 digits.
                string unit = pos > 0 ? units[pos - 1].ToString() : "";
                result += d > 0 ? digits[d] + unit : (pos % 4 == 0 && pos > 0 ? unit : "零");
            }
            // 100000000 builds 壹亿零零零万零零零零, which becomes 壹亿零万零, then 壹亿万零 and 壹亿零, and ends as 壹亿.
            // 10005 gives 壹万零伍.
            result = System.Text.RegularExpressions.Regex.Replace(result, "零+", "零");
            result = System.Text.RegularExpressions.Regex.Replace(result, "零([万亿])", "$1");
            result = result.Replace("亿万", "亿");
            // A lone 零 is kept, so 0 gives 零.
            return result.Length > 1 ? result.TrimEnd('零') : result;
        }
    }
}
