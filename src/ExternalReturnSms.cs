/*
 * Holds one external-return notice and converts it between a delimited text,
 * name[edition,serial](customer;salesman)：description;type;result;remark, and several outgoing
 * formats. ResolveContent fills the private fields and the inherited EditionNumber and
 * SerialNumber from that text, and ToSmsString writes the same layout back, so the two must change
 * together. The WeChat text, the email body, the ToALiYunSMSString JSON and the WeChat template
 * JSON are built from the same fields. Each of them runs Validation first, which throws on the
 * first empty required field.
 */
using System;
using System.Text;

namespace WELROLOR.MES.BLL.SMS
{
    /// <summary>
    /// 外返
    /// </summary>
    public class ExternalReturnSms : SMS
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ExternalReturnSms()
        {
            PointCode = "0009";
        }
        /// <summary>
        /// The base constructor runs before this body, so the PointCode set here overrides whatever
        /// the base set. C# field initializers below run even earlier, before the base constructor.
        /// </summary>
        public ExternalReturnSms(string smsContent)
            : base(smsContent)
        {
            PointCode = "0009";
        }

        /// <summary>
        /// Defaults to this message's business type. ResolveContent overwrites it from the text,
        /// and Validation rejects it if it is left empty.
        /// </summary>
        private string _YWLX = "外返";
        public override string BusinessType
        {
            get { return _YWLX; }
            set { _YWLX = value; }
        }

        private string _Des = "";
        public override string Description
        {
            get { return _Des; }
            set { _Des = value; }
        }

        private string _PinMing = "";
        /// <summary>
        /// 品名
        /// </summary>
        public string PinMing
        {
            get { return _PinMing; }
            set { _PinMing = value; }
        }

        private string _KH = "";
        /// <summary>
        /// 客户
        /// </summary>
        public string Customer
        {
            get { return _KH; }
            set { _KH = value; }
        }
        private string _YWY = "";
        /// <summary>
        /// 业务员
        /// </summary>
        public string Salesman
        {
            get { return _YWY; }
            set { _YWY = value; }
        }

        private string _Result = "";
        /// <summary>
        /// 结果
        /// </summary>
        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// Optional: Validation does not check it. The renderers either skip it when it is empty or
        /// write it as an empty value.
        /// </summary>
        private string _Remark = "";
        /// <summary>
        /// 备注
        /// </summary> 
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// 简易合法性检验
        /// 检验失败，抛异常
        /// 检验成功，返回true
        /// </summary>
        /// <returns></returns>
        protected override bool Validation()
        {
            // Checks run in a fixed order and the first empty field throws, so a message missing
            // both edition and customer reports only the edition. SerialNumber and Remark are not
            // checked, and no path returns false.
            if (string.IsNullOrEmpty(EditionNumber)) throw new Exception("版号(ExternalReturnSms.EditionNumber)不能为空");
            if (string.IsNullOrEmpty(_PinMing)) throw new Exception("品名(ExternalReturnSms.PinMing)不能为空");
            if (string.IsNullOrEmpty(_KH)) throw new Exception("客户(ExternalReturnSms.Customer)不能为空");
            if (string.IsNullOrEmpty(_YWY)) throw new Exception("业务员(ExternalReturnSms.Salesman)不能为空");
            if (string.IsNullOrEmpty(_Des)) throw new Exception("描述(ExternalReturnSms.Description)不能为空");
            if (string.IsNullOrEmpty(_YWLX)) throw new Exception("业务类型(ExternalReturnSms.BusinessType)不能为空");
            if (string.IsNullOrEmpty(_Result)) throw new Exception("状态(ExternalReturnSms.Result)不能为空");

            return true;
        }

        /// <summary>
        /// 转义成短信字符串
        /// 如果验证不通过 返回空字符串
        /// </summary>
        /// <returns></returns>
        protected override string ToSmsString()
        {
            if (!Validation())
                return "";

            // Example: Bolt, edition V2, serial S7, Acme, Li, Cracked, 外返, Done and an empty
            // remark give Bolt[V2,S7](Acme;Li)：Cracked;外返;Done; with a trailing ';'.
            // ResolveContent reads that back into the same fields.
            return string.Format("{0}[{1},{8}]({2};{3})：{4};{5};{6};{7}", _PinMing, EditionNumber, _KH, _YWY, _Des, _YWLX, _Result, _Remark, SerialNumber);
        }

        public override string ToALiYunSMSString()
        {
            if (!Validation())
                return "";
            // Doubled braces are literal braces in string.Format. Only edition, serial, customer
            // and product name are sent, under BH, XH, KH and PM, each passed through ToJsonValue.
            return string.Format("{{\"BH\":\"{0}\",\"XH\":\"{1}\",\"KH\":\"{2}\",\"PM\":\"{3}\"}}", ToJsonValue(EditionNumber), ToJsonValue(SerialNumber), ToJsonValue(_KH), ToJsonValue(_PinMing));
        }

        /// <summary>
        /// 转义成微信字符串
        /// 如果验证不通过 返回空字符串
        /// </summary>
        /// <returns></returns>
        public override string ToWXString()
        {
            if (!Validation())
                return "";

            // The line breaks are the two characters backslash and n, not real newlines. CRLFs
            // inside the remark are turned into the same pair below.
            string msg = "{0}";
            msg += "\\n业务类型：{1}";
            msg += "\\n客    户：{2}";
            msg += "\\n业 务 员：{3}";
            msg += "\\n货    品：{4}[{5},{7}]";
            msg += "\\n状    态：{6}";

            msg = string.Format(msg, _Des, _YWLX, _KH, _YWY, _PinMing, EditionNumber, _Result, SerialNumber);
            if (!string.IsNullOrEmpty(_Remark)) msg += "\\n" + _Remark.Replace("\r\n", "\\n");

            return msg;
        }

        /// <summary>
        /// 转义成Email字符串
        /// 如果验证不通过 返回空字符串
        /// </summary>
        /// <returns></returns>
        public override string ToEmailString()
        {
            if (!Validation())
                return "";

            // Same lines as ToWXString but with real CRLF breaks, and the remark is appended
            // without conversion.
            string msg = "{0}";
            msg += "\r\n业务类型：{1}";
            msg += "\r\n客    户：{2}";
            msg += "\r\n业 务 员：{3}";
            msg += "\r\n货    品：{4}[{5},{7}]";
            msg += "\r\n状    态：{6}";

            msg = string.Format(msg, _Des, _YWLX, _KH, _YWY, _PinMing, EditionNumber, _Result, SerialNumber);
            if (!string.IsNullOrEmpty(_Remark)) msg += "\r\n" + _Remark;

            return msg;
        }

        /// <summary>
        /// 解析短信内容
        /// </summary>
        /// <param name="smsContent"></param>
        public override void ResolveContent(string smsContent)
        {
            // Full-width ；and ：are mapped to ASCII first, so a full-width ）followed by a
            // full-width colon becomes ）: and then ):. The header end is found only because of
            // this order.
            string content = smsContent.Replace("；", ";").Replace("：", ":").Replace("）:", "):").Trim();
            // info is the header through its closing parenthesis, and content is the body after
            // ):. If ): is missing, IndexOf gives -1, info becomes empty, and the Substring on it
            // below throws.
            string info = content.Substring(0, content.IndexOf("):") + 1).Replace("（", "(").Replace("）", ")");
            content = content.Substring(content.IndexOf("):") + 2);

            string clientInfo = info.Substring(info.IndexOf("](") + 2);
            info = info.Substring(0, info.IndexOf("](") + 1);

            // The name is everything before the last [, so a name containing [ stays whole. The
            // edition part then loses its closing ] by dropping one character.
            _PinMing = info.Substring(0, info.LastIndexOf("[")).Trim();
            EditionNumber = info.Substring(info.LastIndexOf("[") + 1).Trim();
            EditionNumber = EditionNumber.Substring(0, EditionNumber.Length - 1);
            // If the text has no comma, the serial number is empty.
            SerialNumber = EditionNumber.Contains(",") ? EditionNumber.Substring(EditionNumber.IndexOf(",") + 1).Trim() : "";

            // For V2,S7 this leaves EditionNumber as V2 after SerialNumber took S7.
            EditionNumber = EditionNumber.Split(',')[0];

            // Drops the closing parenthesis. The salesman comes from Split index 1, so a header
            // with no ';' between customer and salesman throws here.
            clientInfo = clientInfo.Substring(0, clientInfo.Length - 1);

            this._KH = clientInfo.Split(';')[0].Trim();
            this._YWY = clientInfo.Split(';')[1].Trim();

            // The body is cut at each ';' in turn. A missing ';' makes IndexOf return -1 and
            // Substring(0) keep the whole string, so a body of just Cracked sets description, type
            // and result all to Cracked.
            this._Des = content.Split(';')[0].Trim();
            content = content.Substring(content.IndexOf(";") + 1);
            this._YWLX = content.Split(';')[0].Trim();
            content = content.Substring(content.IndexOf(";") + 1);
            this._Result = content.Split(';')[0].Trim();

            // Example: Done;check;x becomes ;check;x and the remark is check;x, later semicolons
            // kept. A body ending in Done or Done; leaves _Remark at its previous value.
            if (content.Contains(";"))
                content = content.Substring(content.IndexOf(";")).Trim();
            if (content.StartsWith(";") && content.Length > 1)
                this._Remark = content.Substring(1).Trim();
        }

        public override string ToWXTemplateJson(string touser, string templateid)
        {
            if (!Validation())
                return "";

            // touser and templateid are inserted as given, while every field value goes through
            // ToJsonValue.
            System.Text.StringBuilder fragmentJson = new System.Text.StringBuilder();
            fragmentJson.Append("{");
            fragmentJson.Append("\"touser\":\"" + touser + "\",");
            fragmentJson.Append("\"template_id\":\"" + templateid + "\",");
            fragmentJson.Append("\"url\":\"\",");
            fragmentJson.Append("\"topcolor\":\"#FF0000\",");
            fragmentJson.Append("\"data\":{");
            fragmentJson.Append("\"first\":{");
            fragmentJson.Append("\"value\":\"" + ToJsonValue(_Des) + "\",");
            fragmentJson.Append("\"color\":\"#173177\"");
            fragmentJson.Append("},");
            fragmentJson.Append("\"keyword1\":{");
            fragmentJson.Append("\"value\":\"" + ToJsonValue(_YWLX) + "\",");
            fragmentJson.Append("\"color\":\"#173177\"");
            fragmentJson.Append("},");
            fragmentJson.Append("\"keyword2\":{");
            fragmentJson.Append("\"value\":\"" + ToJsonValue(_KH) + "\",");
            fragmentJson.Append("\"color\":\"#173177\"");
            fragmentJson.Append("},");
            fragmentJson.Append("\"keyword3\":{");
            fragmentJson.Append("\"value\":\"" + ToJsonValue(_YWY) + "\",");
            fragmentJson.Append("\"color\":\"#173177\"");
            fragmentJson.Append("},");
            fragmentJson.Append("\"keyword4\":{");
            fragmentJson.Append("\"value\":\"" + ToJsonValue(string.Format("{0}[{1},{2}]", _PinMing, EditionNumber, SerialNumber)) + "\",");
            fragmentJson.Append("\"color\":\"#173177\"");
            fragmentJson.Append("},");
            fragmentJson.Append("\"keyword5\":{");
            fragmentJson.Append("\"value\":\"" + ToJsonValue(_Result) + "\",");
            fragmentJson.Append("\"color\":\"#173177\"");
            fragmentJson.Append("},");
            fragmentJson.Append("\"remark\":{");
            // The remark entry is always written, empty when there is no remark, so the data
            // object always closes the same way.
            fragmentJson.Append("\"value\":\"" + ToJsonValue(_Remark.Replace("\r\n", "\n")) + "\",");
            fragmentJson.Append("\"color\":\"#173177\"");
            fragmentJson.Append("}");
            fragmentJson.Append("}");
            fragmentJson.Append("}");
            return fragmentJson.ToString();
        }
    }
}
