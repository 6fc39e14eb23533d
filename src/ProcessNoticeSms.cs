/*
 * Handles a process-instruction notice in the same delimited text form as the return notices but
 * without a serial number: name[edition](customer;salesman)：description;type;result;remark.
 * ResolveContent fills the fields from that text, and ToSmsString writes it back in the same
 * shape. ToWXString, ToEmailString and ToWXTemplateJson render the fields after Validation, which
 * throws on the first empty required field. ToALiYunSMSString returns an empty string and skips
 * validation.
 */
using System;
using System.Text;

namespace WELROLOR.MES.BLL.SMS
{
    /// <summary>
    /// 工艺指示
    /// </summary>
    public class ProcessNoticeSms : SMS
    {
       
        /// <summary>
        /// 构造函数
        /// </summary>
        public ProcessNoticeSms()
        {
            PointCode = "0006";
        }

        /// <summary>
        /// PointCode is assigned after base(smsContent) returns, so it holds this value once
        /// construction ends.
        /// </summary>
        public ProcessNoticeSms(string smsContent)
            : base(smsContent)
        {
            PointCode = "0006";
        }

        /// <summary>
        /// Default business type. Like the other field defaults, it is set before the base
        /// constructor runs.
        /// </summary>
        private string _YWLX = "工艺指示";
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
        /// Optional: Validation ignores it, and ToWXTemplateJson leaves out the remark entry when
        /// it is empty.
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
            // The first empty field wins. Checks go edition, name, customer, salesman,
            // description, type and result, and each throws with that field named.
            if (string.IsNullOrEmpty(EditionNumber)) throw new Exception("版号(ProcessNoticeSms.EditionNumber)不能为空");
            if (string.IsNullOrEmpty(_PinMing)) throw new Exception("品名(ProcessNoticeSms.PinMing)不能为空");
            if (string.IsNullOrEmpty(_KH)) throw new Exception("客户(ProcessNoticeSms.Customer)不能为空");
            if (string.IsNullOrEmpty(_YWY)) throw new Exception("业务员(ProcessNoticeSms.Salesman)不能为空");
            if (string.IsNullOrEmpty(_Des)) throw new Exception("描述(ProcessNoticeSms.Description)不能为空");
            if (string.IsNullOrEmpty(_YWLX)) throw new Exception("业务类型(ProcessNoticeSms.BusinessType)不能为空");
            if (string.IsNullOrEmpty(_Result)) throw new Exception("状态(ProcessNoticeSms.Result)不能为空");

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

            // No serial slot here: the bracket holds EditionNumber alone, e.g.
            // Gear[V5](Acme;Li)：Worn;工艺指示;Pending; when the remark is empty.
            return string.Format("{0}[{1}]({2};{3})：{4};{5};{6};{7}", _PinMing, EditionNumber, _KH, _YWY, _Des, _YWLX, _Result, _Remark);
        }

        public override string ToALiYunSMSString()
        { 
            // Returns an empty string for any state of the object, without calling Validation.
            return "";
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

            // Each line break is written as a backslash plus n, not an actual newline. The product
            // line is name[edition] with no serial.
            string msg = "{0}";
            msg += "\\n业务类型：{1}";
            msg += "\\n客    户：{2}";
            msg += "\\n业 务 员：{3}";
            msg += "\\n货    品：{4}[{5}]";
            msg += "\\n状    态：{6}";

            msg = string.Format(msg, _Des, _YWLX, _KH, _YWY, _PinMing, EditionNumber, _Result);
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

            // Mirrors ToWXString with real CRLF breaks, and the remark is appended verbatim.
            string msg = "{0}";
            msg += "\r\n业务类型：{1}";
            msg += "\r\n客    户：{2}";
            msg += "\r\n业 务 员：{3}";
            msg += "\r\n货    品：{4}[{5}]";
            msg += "\r\n状    态：{6}";

            msg = string.Format(msg, _Des, _YWLX, _KH, _YWY, _PinMing, EditionNumber, _Result);
            if (!string.IsNullOrEmpty(_Remark)) msg += "\r\n" + _Remark;

            return msg;
        }

        /// <summary>
        /// 解析短信内容
        /// </summary>
        /// <param name="smsContent"></param>
        public override void ResolveContent(string smsContent)
        {
            // Full-width ；and ：become ASCII first, so a full-width ）followed by ：ends up as ): and
            // the end of the header can be found.
            string content = smsContent.Replace("；", ";").Replace("：", ":").Replace("）:", "):").Trim();
            // If the text has no ):, IndexOf returns -1, info is empty, and the next Substring on
            // it throws.
            string info = content.Substring(0, content.IndexOf("):") + 1).Replace("（", "(").Replace("）", ")");
            content = content.Substring(content.IndexOf("):") + 2);
             
            string clientInfo = info.Substring(info.IndexOf("](") + 2);
            info = info.Substring(0, info.IndexOf("](") + 1);

            // Unlike the return notices, this parse does not split on a comma. A header
            // Gear[V5,S1] leaves EditionNumber as V5,S1 and does not touch SerialNumber.
            _PinMing = info.Substring(0, info.LastIndexOf("[")).Trim();
            EditionNumber = info.Substring(info.LastIndexOf("[") + 1).Trim();
            EditionNumber = EditionNumber.Substring(0, EditionNumber.Length - 1);
             
            // Removes the trailing ) from customer;salesman. The index [1] below throws if there
            // is no ';'.
            clientInfo = clientInfo.Substring(0, clientInfo.Length - 1);

            this._KH = clientInfo.Split(';')[0].Trim();
            this._YWY = clientInfo.Split(';')[1].Trim();

            // Three fields are taken in turn. A missing ';' leaves content unchanged, because
            // IndexOf -1 plus one is 0, so later fields copy the earlier one.
            this._Des = content.Split(';')[0].Trim();
            content = content.Substring(content.IndexOf(";") + 1);
            this._YWLX = content.Split(';')[0].Trim();
            content = content.Substring(content.IndexOf(";") + 1);
            this._Result = content.Split(';')[0].Trim();

            // The remark is the text after the third ';', later semicolons included. If there is
            // no such ';', or nothing follows it, _Remark keeps its earlier value.
            if (content.Contains(";"))
                content = content.Substring(content.IndexOf(";")).Trim();
            if (content.StartsWith(";") && content.Length > 1)
                this._Remark = content.Substring(1).Trim();
        }

        /// <summary>
        /// Values are JSON-escaped, so a quote or backslash in any field keeps the JSON valid.
        /// </summary>
        public override string ToWXTemplateJson(string touser, string templateid)
        {
            if (!Validation())
                return "";

            // touser and templateid go in as given, and field values pass through ToJsonValue.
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
            // keyword4 is name[edition], matching the SMS header.
            fragmentJson.Append("\"value\":\"" + ToJsonValue(string.Format("{0}[{1}]", _PinMing, EditionNumber)) + "\",");
            fragmentJson.Append("\"color\":\"#173177\"");
            fragmentJson.Append("},");
            fragmentJson.Append("\"keyword5\":{");
            fragmentJson.Append("\"value\":\"" + ToJsonValue(_Result) + "\",");
            fragmentJson.Append("\"color\":\"#173177\"");
            // keyword5 closes without a comma, and the remark block adds its own leading comma, so
            // the separator is right whether or not the remark is written.
            fragmentJson.Append("}");
            // Only a non-empty remark produces the remark entry. An empty one omits it entirely.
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
