/*
 * Models a finished-goods stock-in notice with point code 0014. It can render the notice as a
 * plain SMS line, an Aliyun SMS template JSON, a WeChat text, an email body or a WeChat
 * template-message JSON, and it can parse the plain SMS line back into its fields. Every renderer
 * first calls Validation, which throws on the first empty required field, so the fields must be
 * filled either through the property setters or by ResolveContent. ResolveContent reads exactly
 * the layout that ToSmsString writes, so a change to one needs the same change in the other.
 */
using System;
using System.Text;

namespace WELROLOR.MES.BLL.SMS
{
    /// <summary>
    ///     0014CPRK:成品入库
    /// </summary>
    public class FinishedGoodsStockInSms : SMS
    {
        /// <summary>
        /// Starts as the fixed business type, so BusinessType passes Validation without being set;
        /// ResolveContent overwrites it with whatever the parsed message carries.
        /// </summary>
        private string _YWLX = "成品入库";
        private string _Des = "";
        private string _PinMing = "";
        private string _KH = "";
        private string _YWY = "";
        private string _Result = "";
        private string _Remark = "";

        public FinishedGoodsStockInSms()
        {
            this.PointCode = "0014";
        }

        /// <summary>
        /// PointCode is assigned after the base constructor has run, so 0014 replaces any value the
        /// base constructor sets.
        /// </summary>
        public FinishedGoodsStockInSms(string smsContent) : base(smsContent)
        {
            this.PointCode = "0014";
        }

        /// <summary>
        ///     业务类型
        /// </summary>
        public override string BusinessType
        {
            get { return _YWLX; }
            set { _YWLX = value; }
        }

        /// <summary>
        ///     描述
        /// </summary>
        public override string Description
        {
            get { return _Des; }
            set { _Des = value; }
        }

        /// <summary>
        ///     品名
        /// </summary>
        public string PinMing
        {
            get { return _PinMing; }
            set { _PinMing = value; }
        }

        /// <summary>
        ///     客户
        /// </summary>
        public string Customer
        {
            get { return _KH; }
            set { _KH = value; }
        }

        /// <summary>
        ///     业务员
        /// </summary>
        public string Salesperson
        {
            get { return _YWY; }
            set { _YWY = value; }
        }

        /// <summary>
        ///     执行结果
        /// </summary>
        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        ///     备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// Checks the fields in a fixed order and throws on the first one that is null or empty,
        /// naming it in the message; it never returns false. SerialNumber and Remark are not
        /// checked, so either may be empty.
        /// </summary>
        protected override bool Validation()
        {
            if (string.IsNullOrEmpty(this.EditionNumber))
                throw new Exception("版号(FinishedGoodsStockInSms.EditionNumber)不能为空");

            if (string.IsNullOrEmpty(_PinMing))
                throw new Exception("品名(FinishedGoodsStockInSms.PinMing)不能为空");

            if (string.IsNullOrEmpty(_KH))
                throw new Exception("客户(FinishedGoodsStockInSms.Customer)不能为空");

            if (string.IsNullOrEmpty(_YWY))
                throw new Exception("业务员(FinishedGoodsStockInSms.Salesperson)不能为空");

            if (string.IsNullOrEmpty(_Des))
                throw new Exception("描述(FinishedGoodsStockInSms.Description)不能为空");

            if (string.IsNullOrEmpty(_YWLX))
                throw new Exception("业务类型(FinishedGoodsStockInSms.BusinessType)不能为空");

            if (string.IsNullOrEmpty(_Result))
                throw new Exception("状态(FinishedGoodsStockInSms.Result)不能为空");

            return true;
        }

        /// <summary>
        /// 转换格式
        /// </summary>
        /// <returns></returns>
        protected override string ToSmsString()
        {
            // Because Validation either throws or returns true, a missing field shows up here as
            // an exception, not as the empty string.
            if (!this.Validation())
                return "";

            // Writes
            // PinMing[EditionNumber,SerialNumber](Customer;Salesperson)：Description;BusinessType;Result;Remark
            // with a full-width colon. For example, Widget, V1, 7, CustA, SalesB, d, OK and no
            // remark give Widget[V1,7](CustA;SalesB)：d;成品入库;OK; with a trailing semicolon, which
            // ResolveContent accepts.
            return string.Format("{0}[{1},{8}]({2};{3})：{4};{5};{6};{7}"
                , this._PinMing
                , this.EditionNumber
                , this._KH
                , this._YWY
                , this._Des
                , this._YWLX
                , this._Result
                , this._Remark
                , this.SerialNumber);
        }

        /// <summary>
        /// 转换为阿里云短信格式
        /// </summary>
        /// <returns></returns>
        public override string ToALiYunSMSString()
        {
            // The doubled braces in the format string are literal braces for string.Format.
            // SerialNumber is not validated, so XH can be an empty string.
            if (!this.Validation())
                return "";

            // Template variables are BH, XH, KH and PM. Values are JSON-escaped.
            return string.Format(@"{{""BH"":""{0}"",""XH"":""{1}"",""KH"":""{2}"",""PM"":""{3}""}}"
                , ToJsonValue(this.EditionNumber)
                , ToJsonValue(this.SerialNumber)
                , ToJsonValue(this._KH)
                , ToJsonValue(this._PinMing));
        }

        /// <summary>
        /// 转换为微信通知格式
        /// </summary>
        /// <returns></returns>
        public override string ToWXString()
        {
            if (!this.Validation())
                return "";

            // The verbatim strings add a backslash followed by the letter n, not a real line
            // break; each CRLF in the remark below is replaced by the same two characters.
            string wxStr = "{0}";
            wxStr += @"\n业务类型：{1}";
            wxStr += @"\n客    户：{2}";
            wxStr += @"\n业 务 员：{3}";
            wxStr += @"\n货    品：{4}[{5},{7}]";
            wxStr += @"\n状    态：{6}";
            wxStr = string.Format(wxStr
                , this._Des
                , this._YWLX
                , this._KH
                , this._YWY
                , this._PinMing
                , this.EditionNumber
                , this._Result
                , this.SerialNumber);

            if (!string.IsNullOrEmpty(this._Remark))
                wxStr += @"\n" + this._Remark.Replace("\r\n", @"\n");

            return wxStr;
        }
        /// <summary>
        /// 转换为邮件通知格式
        /// </summary>
        /// <returns></returns>
        public override string ToEmailString()
        {
            if (!this.Validation())
                return "";

            // Same layout as ToWXString, but with real CRLF line breaks, and the remark is
            // appended unchanged when it is non-empty.
            string wxStr = "{0}";
            wxStr += "\r\n业务类型：{1}";
            wxStr += "\r\n客    户：{2}";
            wxStr += "\r\n业 务 员：{3}";
            wxStr += "\r\n货    品：{4}[{5},{7}]";
            wxStr += "\r\n状    态：{6}";
            wxStr = string.Format(wxStr
                , this._Des
                , this._YWLX
                , this._KH
                , this._YWY
                , this._PinMing
                , this.EditionNumber
                , this._Result
                , this.SerialNumber);

            if (!string.IsNullOrEmpty(this._Remark))
                wxStr += "\r\n" + this._Remark;

            return wxStr;
        }

        /// <summary>
        /// 解析消息
        /// </summary>
        /// <param name="smsContent"></param>
        public override void ResolveContent(string smsContent)
        {
            // Parses the ToSmsString layout. For Widget[V1,7](CustA;SalesB)：d;t;OK;note the result
            // is PinMing Widget, EditionNumber V1, SerialNumber 7, Customer CustA, Salesperson
            // SalesB, Description d, BusinessType t, Result OK and Remark note. Text that lacks
            // "):" or "](" makes the Substring calls below throw.
            string content = smsContent.Replace("；", ";").Replace("：", ":").Replace("）:", "):").Trim();
            // The header runs up to and including the ")" of the first "):", so no header field
            // may contain "):"; full-width brackets are converted only in this header part.
            string info = content.Substring(0, content.IndexOf("):") + 1).Replace("（", "(").Replace("）", ")");
            content = content.Substring(content.IndexOf("):") + 2);

            // The first "](" splits the header: the client part after it still ends in ")", and
            // info keeps everything up to and including the "]".
            string clientInfo = info.Substring(info.IndexOf("](") + 2);       //客户;业务员
            info = info.Substring(0, info.IndexOf("](") + 1);
            // LastIndexOf lets the product name itself contain "["; the edition is whatever
            // follows the last one.
            this._PinMing = info.Substring(0, info.LastIndexOf("[")).Trim();      //品名
            this.EditionNumber = info.Substring(info.LastIndexOf("[") + 1).Trim();         //版号
            // Drops the closing "]" left by the cut above, leaving for example V1,7.
            this.EditionNumber = this.EditionNumber.Substring(0, this.EditionNumber.Length - 1);
            // If there is no comma, SerialNumber is empty.
            this.SerialNumber = this.EditionNumber.Contains(",") ? this.EditionNumber.Substring(this.EditionNumber.IndexOf(",") + 1).Trim() : "";         //序号
            // Only the text before the first comma stays as EditionNumber, so V1,7 becomes V1.
            this.EditionNumber = this.EditionNumber.Split(',')[0];

            // Drops the closing ")". Customer is the text before the first ";" and Salesperson the
            // text after it; a client part with no ";" makes the [1] index throw.
            clientInfo = clientInfo.Substring(0, clientInfo.Length - 1);
            this._KH = clientInfo.Split(';')[0].Trim();
            this._YWY = clientInfo.Split(';')[1].Trim();
            // Description and BusinessType each stop at the next ";", so neither can hold a
            // semicolon.
            this._Des = content.Split(';')[0].Trim();

            content = content.Substring(content.IndexOf(";") + 1);
            this._YWLX = content.Split(';')[0].Trim();

            content = content.Substring(content.IndexOf(";") + 1);
            this._Result = content.Split(';')[0].Trim();

            // Everything after the semicolon that follows Result becomes Remark, semicolons
            // included. With no such semicolon, or with only a trailing one, Remark keeps its
            // previous value and is not cleared.
            if (content.Contains(";"))
                content = content.Substring(content.IndexOf(";")).Trim();
            if (content.StartsWith(";") && content.Length > 1)
                _Remark = content.Substring(1).Trim();
        }

        /// <summary>
        /// 生成微信模板消息Json
        /// </summary>
        /// <returns></returns>              
        /// <param name="touser">用户微信id</param>
        /// <param name="templateid">模板id</param>
        public override string ToWXTemplateJson(string touser, string templateid)
        {
            if (!this.Validation())
                return "";

            // The JSON is built by hand, with field values passed through ToJsonValue; the remark
            // object is added after keyword5 only when Remark is not the empty string.
            StringBuilder sb = new StringBuilder();

            sb.Append("{");
            sb.Append("\"touser\":\"" + touser + "\",");
            sb.Append("\"template_id\":\"" + templateid + "\",");
            sb.Append("\"url\":\"\",");
            sb.Append("\"topcolor\":\"#FF0000\",");
            sb.Append("\"data\":{");
            sb.Append("\"first\":{");
            sb.Append("\"value\":\"" + ToJsonValue(this._Des) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword1\":{");
            sb.Append("\"value\":\"" + ToJsonValue(this._YWLX) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword2\":{");
            sb.Append("\"value\":\"" + ToJsonValue(this._KH) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword3\":{");
            sb.Append("\"value\":\"" + ToJsonValue(this._YWY) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword4\":{");
            // Combines three fields, so Widget, V1 and 7 give Widget[V1,7], and an empty
            // SerialNumber gives Widget[V1,].
            sb.Append("\"value\":\"" + ToJsonValue(string.Format("{0}[{1},{2}]", this._PinMing, this.EditionNumber, this.SerialNumber)) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword5\":{");
            sb.Append("\"value\":\"" + ToJsonValue(this._Result) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("}");
            if (this._Remark != "")
            {
                sb.Append(",\"remark\":{");
                // CRLF becomes the JSON escape "\n". Other characters are JSON-escaped too.
                sb.Append("\"value\":\"" + ToJsonValue(this._Remark.Replace("\r\n", "\n")) + "\",");
                sb.Append("\"color\":\"#173177\"");
                sb.Append("}");
            }
            sb.Append("}");
            sb.Append("}");
            return sb.ToString();
        }
    }
}
