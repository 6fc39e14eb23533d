/*
 * Models a production-order notice with point code 0011; its fields, text layouts and parser match
 * the stock-in notice apart from the business type and point code. It renders to a plain SMS line,
 * an Aliyun SMS template JSON, a WeChat text, an email body or a WeChat template-message JSON.
 * Each renderer calls Validation first, which throws on the first empty required field.
 * ResolveContent reads exactly what ToSmsString writes, including the serial number after the
 * comma inside the brackets.
 */
using System;
using System.Text;

namespace WELROLOR.MES.BLL.SMS
{
    /// <summary>
    ///     0011SCKZ:生产开制
    /// </summary>
    public class ProductionOrderSms : SMS
    {
        /// <summary>
        /// Holds the fixed business type until a setter or ResolveContent replaces it, so
        /// Validation passes for it by default.
        /// </summary>
        private string _YWLX = "生产开制";
        private string _Des = "";
        private string _PinMing = "";
        private string _KH = "";
        private string _YWY = "";
        private string _Result = "";
        private string _Remark = "";

        public ProductionOrderSms()
        {
            this.PointCode = "0011";
        }

        /// <summary>
        /// PointCode is assigned after the base constructor body has run, so 0011 overrides
        /// anything set there.
        /// </summary>
        public ProductionOrderSms(string smsContent) : base(smsContent)
        {
            this.PointCode = "0011";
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
        /// Throws on the first null or empty required field, in the order shown, and otherwise
        /// returns true; SerialNumber and Remark may be empty.
        /// </summary>
        protected override bool Validation()
        {
            if (string.IsNullOrEmpty(this.EditionNumber))
                throw new Exception("版号(ProductionOrderSms.EditionNumber)不能为空");

            if (string.IsNullOrEmpty(_PinMing))
                throw new Exception("品名(ProductionOrderSms.PinMing)不能为空");

            if (string.IsNullOrEmpty(_KH))
                throw new Exception("客户(ProductionOrderSms.Customer)不能为空");

            if (string.IsNullOrEmpty(_YWY))
                throw new Exception("业务员(ProductionOrderSms.Salesperson)不能为空");

            if (string.IsNullOrEmpty(_Des))
                throw new Exception("描述(ProductionOrderSms.Description)不能为空");

            if (string.IsNullOrEmpty(_YWLX))
                throw new Exception("业务类型(ProductionOrderSms.BusinessType)不能为空");

            if (string.IsNullOrEmpty(_Result))
                throw new Exception("状态(ProductionOrderSms.Result)不能为空");

            return true;
        }

        /// <summary>
        /// 转换格式
        /// </summary>
        /// <returns></returns>
        protected override string ToSmsString()
        {
            // Validation never returns false, so an incomplete notice raises an exception here
            // instead of producing "".
            if (!this.Validation())
                return "";

            // Widget, V1, serial 7, CustA, SalesB, d, OK and an empty remark give
            // Widget[V1,7](CustA;SalesB)：d;生产开制;OK; with a trailing semicolon. An empty serial
            // gives Widget[V1,](…).
            return string.Format("{0}[{1},{8}]({2};{3})：{4};{5};{6};{7}"
                , this._PinMing //0
                , this.EditionNumber //1
                , this._KH //2
                , this._YWY //3
                , this._Des //4
                , this._YWLX //5
                , this._Result //6
                , this._Remark //7
                , this.SerialNumber); //8
        }
        /// <summary>
        /// 转换为阿里云短信格式
        /// </summary>
        /// <returns></returns>
        public override string ToALiYunSMSString()
        {
            // The doubled braces are literal braces for string.Format. SerialNumber is not
            // validated, so XH may be empty.
            if (!this.Validation())
                return "";

            // Template variables are BH, XH, KH and PM. Values are JSON-escaped.
            return string.Format(@"{{""BH"":""{0}"",""XH"":""{1}"",""KH"":""{2}"",""PM"":""{3}""}}"
                , ToJsonValue(this.EditionNumber) //0
                , ToJsonValue(this.SerialNumber) //1
                , ToJsonValue(this._KH) //2
                , ToJsonValue(this._PinMing)); //3
        }

        /// <summary>
        /// 转换为微信通知格式
        /// </summary>
        /// <returns></returns>
        public override string ToWXString()
        {
            if (!this.Validation())
                return "";

            // The verbatim @"\n" adds a backslash and an n as plain characters rather than a line
            // break, and CRLFs in the remark are replaced by the same pair.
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

            // The remark line is appended only when Remark is non-empty.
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

            // Same layout with real CRLF line breaks; the remark is appended as stored.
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
            // Full-width ；and ：are turned into ASCII first, so "):" matches text produced by
            // ToSmsString. Full-width brackets are converted only in the header part, but for a
            // "）" before a colon, which is converted first so "):" also finds it.
            string content = smsContent.Replace("；", ";").Replace("：", ":").Replace("）:", "):").Trim();
            // For Widget[V1,7](CustA;SalesB)：d;t;OK;note, info becomes Widget[V1,7](CustA;SalesB)
            // and content becomes d;t;OK;note. Text without "):" or "](" makes the Substring calls
            // below throw.
            string info = content.Substring(0, content.IndexOf("):") + 1).Replace("（", "(").Replace("）", ")");
            content = content.Substring(content.IndexOf("):") + 2);

            // The client part follows the first "](" and keeps a trailing ")"; info is then cut to
            // end at that "]".
            string clientInfo = info.Substring(info.IndexOf("](") + 2);       //客户;业务员
            info = info.Substring(0, info.IndexOf("](") + 1);
            // LastIndexOf lets the product name contain "["; the edition text is what follows the
            // last one.
            this._PinMing = info.Substring(0, info.LastIndexOf("[")).Trim();      //品名
            this.EditionNumber = info.Substring(info.LastIndexOf("[") + 1).Trim();         //版号
            // Removes the closing "]", leaving V1,7 in the example.
            this.EditionNumber = this.EditionNumber.Substring(0, this.EditionNumber.Length - 1);
            // If there is no comma, SerialNumber is empty.
            this.SerialNumber = this.EditionNumber.Contains(",") ? this.EditionNumber.Substring(this.EditionNumber.IndexOf(",") + 1).Trim() : "";         //序号
            // Keeps only the part before the first comma, so V1,7 becomes V1 after SerialNumber
            // took 7.
            this.EditionNumber = this.EditionNumber.Split(',')[0];

            // Drops the trailing ")" and splits on ";" into CustA and SalesB; a client part with
            // no ";" makes the [1] index throw.
            clientInfo = clientInfo.Substring(0, clientInfo.Length - 1);
            this._KH = clientInfo.Split(';')[0].Trim();
            this._YWY = clientInfo.Split(';')[1].Trim();
            // Description, BusinessType and Result are each cut at the next ";", so none of them
            // can contain one.
            this._Des = content.Split(';')[0].Trim();

            content = content.Substring(content.IndexOf(";") + 1);
            this._YWLX = content.Split(';')[0].Trim();

            content = content.Substring(content.IndexOf(";") + 1);
            this._Result = content.Split(';')[0].Trim();

            // Everything after the separator that follows Result becomes Remark, semicolons
            // included. When nothing follows, Remark keeps its earlier value.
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

            // Builds the template JSON by hand, passing field values through ToJsonValue; the
            // remark object is added after keyword5 only when Remark is not "".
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
            // Widget, V1 and 7 give Widget[V1,7]; an empty SerialNumber gives Widget[V1,].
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
                // CRLF becomes the JSON escape "\n". Other characters, such as quotes, are
                // JSON-escaped too.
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
