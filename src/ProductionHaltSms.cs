/*
 * Carries a production-halt notice and moves it between the delimited text
 * name[edition,serial](customer;salesman)：description;type;result;remark and outgoing message
 * formats. The string constructor passes the text to the base class, ResolveContent is the parser
 * and ToSmsString its inverse. The fields live in private members plus the inherited EditionNumber
 * and SerialNumber. All five renderers call Validation before building output, and the template
 * JSON includes a remark entry only when a remark exists.
 */
using System;
using System.Text;

namespace WELROLOR.MES.BLL.SMS
{
    /// <summary>
    /// 生产停制
    /// </summary>
    public class ProductionHaltSms : SMS
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ProductionHaltSms()
        {
            // Both constructors give the same PointCode.
            PointCode = "0010";
        }
        /// <summary>
        /// The assignment below runs after base(smsContent), so it decides the final PointCode.
        /// </summary>
        public ProductionHaltSms(string smsContent)
            : base(smsContent)
        {
            PointCode = "0010";
        }
         
        /// <summary>
        /// Initialized before the base constructor runs. ResolveContent replaces it with the type
        /// read from the text.
        /// </summary>
        private string _YWLX = "生产停制";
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

        /// <summary>
        /// Required: Validation throws if the result is empty.
        /// </summary>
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
        /// The only optional text field. The renderers either skip it or write it empty.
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
            // Order matters only for the reported error: a text missing both name and salesman
            // fails on the name.
            if (string.IsNullOrEmpty(EditionNumber)) throw new Exception("版号(ProductionHaltSms.EditionNumber)不能为空");
            if (string.IsNullOrEmpty(_PinMing)) throw new Exception("品名(ProductionHaltSms.PinMing)不能为空");
            if (string.IsNullOrEmpty(_KH)) throw new Exception("客户(ProductionHaltSms.Customer)不能为空");
            if (string.IsNullOrEmpty(_YWY)) throw new Exception("业务员(ProductionHaltSms.Salesman)不能为空");
            if (string.IsNullOrEmpty(_Des)) throw new Exception("描述(ProductionHaltSms.Description)不能为空");
            if (string.IsNullOrEmpty(_YWLX)) throw new Exception("业务类型(ProductionHaltSms.BusinessType)不能为空");
            if (string.IsNullOrEmpty(_Result)) throw new Exception("状态(ProductionHaltSms.Result)不能为空");

            // Every failing check throws, so this method never returns false, and errors reach
            // callers of the renderers as exceptions.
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

            // Arguments 0 to 7 follow the field order of the text, and 8 is SerialNumber, placed
            // after the comma inside the brackets.
            return string.Format("{0}[{1},{8}]({2};{3})：{4};{5};{6};{7}", _PinMing, EditionNumber, _KH, _YWY, _Des, _YWLX, _Result, _Remark,SerialNumber);
        }

        public override string ToALiYunSMSString()
        {
            if (!Validation())
                return "";
            // Builds an object with keys BH, XH, KH and PM from edition, serial, customer and
            // name. The doubled braces are literal braces.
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

            // The message uses backslash-n pairs between lines instead of newline characters.
            string msg = "{0}";
            msg += "\\n业务类型：{1}";
            msg += "\\n客    户：{2}";
            msg += "\\n业 务 员：{3}";
            msg += "\\n货    品：{4}[{5},{7}]";
            msg += "\\n状    态：{6}";

            msg = string.Format(msg, _Des, _YWLX, _KH, _YWY, _PinMing, EditionNumber, _Result, SerialNumber);
            // As in ProcessNoticeSms, a CRLF in the remark is escaped here.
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

            // Real CRLF line breaks, otherwise the same lines as ToWXString.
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
            // Converts full-width ；and ：to ASCII, then joins a remaining ）: into ): so the end of
            // the header can be located.
            string content = smsContent.Replace("；", ";").Replace("：", ":").Replace("）:", "):").Trim();
            // The substring length is the index of ): plus one, which keeps the closing ) in info.
            // content skips both characters.
            string info = content.Substring(0, content.IndexOf("):") + 1).Replace("（", "(").Replace("）", ")");
            content = content.Substring(content.IndexOf("):") + 2);

            // Split at the first ](. For example, Shaft[V1,S4](Acme;Li) gives clientInfo Acme;Li)
            // and info Shaft[V1,S4].
            string clientInfo = info.Substring(info.IndexOf("](") + 2);
            info = info.Substring(0, info.IndexOf("](") + 1);

            // In the example, _PinMing is Shaft, and EditionNumber is V1,S4] and then V1,S4 once
            // the closing ] is dropped.
            _PinMing = info.Substring(0, info.LastIndexOf("[")).Trim();
            EditionNumber = info.Substring(info.LastIndexOf("[") + 1).Trim();
            EditionNumber = EditionNumber.Substring(0, EditionNumber.Length - 1);
            // The serial number is the text after the first comma. With no comma present, it is
            // empty.
            SerialNumber = EditionNumber.Contains(",") ? EditionNumber.Substring(EditionNumber.IndexOf(",") + 1).Trim() : "";
            // Keeps the part before the first comma, V1. For V1,S4,X the SerialNumber is S4,X.
            EditionNumber = EditionNumber.Split(',')[0];

            // Drops the closing ). Without a ';' between customer and salesman, the [1] below
            // throws.
            clientInfo = clientInfo.Substring(0, clientInfo.Length - 1);

            this._KH = clientInfo.Split(';')[0].Trim();
            this._YWY = clientInfo.Split(';')[1].Trim();

            // Fields come out in text order: description, business type, result. If a ';' is
            // missing, Substring(IndexOf + 1) is Substring(0), so the next field repeats the
            // current one.
            this._Des = content.Split(';')[0].Trim();
            content = content.Substring(content.IndexOf(";") + 1);
            this._YWLX = content.Split(';')[0].Trim();
            content = content.Substring(content.IndexOf(";") + 1);
            this._Result = content.Split(';')[0].Trim();

            // Example: Halted;Wait for parts leaves ;Wait for parts, and the remark becomes Wait
            // for parts. Halted alone or Halted; leaves _Remark as it was.
            if (content.Contains(";"))
                content = content.Substring(content.IndexOf(";")).Trim();
            if (content.StartsWith(";") && content.Length > 1)
                this._Remark = content.Substring(1).Trim();
        }

        public override string ToWXTemplateJson(string touser, string templateid)
        {
            if (!Validation())
                return "";

            // touser and templateid are appended as received. Each data value goes through
            // ToJsonValue, with CRLFs in the remark first changed to LF.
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
            // keyword4 packs name, edition and serial as Shaft[V1,S4].
            fragmentJson.Append("\"value\":\"" + ToJsonValue(string.Format("{0}[{1},{2}]", _PinMing, EditionNumber, SerialNumber)) + "\",");
            fragmentJson.Append("\"color\":\"#173177\"");
            fragmentJson.Append("},");
            fragmentJson.Append("\"keyword5\":{");
            fragmentJson.Append("\"value\":\"" + ToJsonValue(_Result) + "\",");
            fragmentJson.Append("\"color\":\"#173177\"");
            fragmentJson.Append("}");
            // The remark entry exists only for a non-empty remark. Its leading comma pairs with
            // keyword5 closing without one.
            if (_Remark != "")
            {
                fragmentJson.Append(",\"remark\":{");
                fragmentJson.Append("\"value\":\"" + ToJsonValue(_Remark.Replace("\r\n", "\n")) + "\",");
                fragmentJson.Append("\"color\":\"#173177\"");
                fragmentJson.Append("}");
            }
            fragmentJson.Append("}");
            fragmentJson.Append("}");
            return fragmentJson.ToString();
        }
    }
}
