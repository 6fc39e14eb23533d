/*
 * Holds a record made of _cCode, _CreateDate, _Des, _YWLX and _Remark. It renders that record as a
 * semicolon-separated SMS line, a small JSON object, two multi-line texts and a template JSON, or
 * rebuilds it from the SMS line. Every renderer calls Validation first, which throws on the first
 * empty field. Here _Remark is required as well, so every output carries it.
 */
using System;

namespace WELROLOR.MES.BLL.SMS
{
    public class RepairReportSms : SMS
    {
        /// <summary>
        /// The fixed non-empty default satisfies the _YWLX check. ResolveContent replaces it with
        /// the first segment.
        /// </summary>
        private string _YWLX = "故障报修";
        private string _Des = "";
        private string _cCode = "";
        private string _CreateDate = "";
        private string _Remark = "";

        public RepairReportSms()
        {
            PointCode = "0023";
        }
        public RepairReportSms(string smsContent)
            : base(smsContent)
        {
            // Field initializers run before base(smsContent), so the defaults hold during that
            // call. PointCode is set after it returns.
            PointCode = "0023";
        }

        public override string BusinessType
        {
            get
            {
                return _YWLX;
            }

            set
            {
                _YWLX = value;
            }
        }

        public override string Description
        {
            get
            {
                return _Des;
            }

            set
            {
                _Des = value;
            }
        }

        public string cCode
        {
            get
            {
                return _cCode;
            }

            set
            {
                _cCode = value;
            }
        }

        public string CreateDate
        {
            get
            {
                return _CreateDate;
            }

            set
            {
                _CreateDate = value;
            }
        }

        public string Remark
        {
            get
            {
                return _Remark;
            }

            set
            {
                _Remark = value;
            }
        }

        /// <summary>
        /// Throws on the first empty field in this order, and _Remark is among the required ones.
        /// So by the time any renderer passes this call, all five fields are non-empty.
        /// </summary>
        protected override bool Validation()
        {
            if (String.IsNullOrEmpty(_cCode))
                throw new Exception("报修单号(_0023._cCode)不能为空");
            if (String.IsNullOrEmpty(_CreateDate))
                throw new Exception("报修时间(_0023.CreateDate)不能为空");
            if (String.IsNullOrEmpty(_Des))
                throw new Exception("描述(_0023.Description)不能为空");
            if (String.IsNullOrEmpty(_YWLX))
                throw new Exception("业务类型(_0023.YWLX)不能为空");
            if (String.IsNullOrEmpty(_Remark))
                throw new Exception("备注(_0023.Remark)不能为空");
            return true;
        }
        protected override string ToSmsString()
        {
            if (!Validation()) return "";
            // Example: _YWLX "T", _Des "D", _cCode "N1", _Remark "R" and _CreateDate "10:30" give
            // "T;D;label:N1;R;label:10:30". This is the segment order ResolveContent reads back.
            string msg = "{0};{1};报修单号:{4};{2};报修时间:{3}";
            msg = string.Format(msg, _YWLX, _Des, _Remark, _CreateDate, _cCode);
            return msg;
        }

        public override string ToALiYunSMSString()
        {
            if (!Validation()) return "";
            // In a verbatim string, doubled quotes are literal quotes and doubled braces are
            // literal braces. BXDH carries _cCode and _Remark joined by a full-width semicolon,
            // escaped as one value.
            return string.Format(@"{{""BXDH"":""{0}"",""BXSJ"":""{1}""}}", ToJsonValue(_cCode + "；" + _Remark), ToJsonValue(_CreateDate));
        }

        public override string ToWXString()
        {
            if (!Validation()) return "";
            string msg = "{0}";
            msg += "\\n报修单号：{1}";
            msg += "\\n报修类型：{2}";
            msg += "\\n报修日期：{3}";
            msg = string.Format(msg, _Des, _cCode, _YWLX, _CreateDate);
            // This check always passes after Validation, so the remark line is always added.
            if (!String.IsNullOrEmpty(_Remark))
                msg += "\\n" + _Remark.Replace("\r\n", "\\n");
            return msg;
        }

        public override string ToEmailString()
        {
            if (!Validation()) return "";
            string msg = "{0}";
            msg += "\r\n报修单号：{1}";
            msg += "\r\n报修类型：{2}";
            msg += "\r\n报修日期：{3}";
            msg = string.Format(msg, _Des, _cCode, _YWLX, _CreateDate);
            if (!String.IsNullOrEmpty(_Remark))
                msg += "\r\n" + _Remark;
            return msg;
        }

        /// <summary>
        /// Reads the five ";" segments in ToSmsString order. The order-number and time segments
        /// have their "label:" prefix removed.
        /// </summary>
        public override void ResolveContent(string smsContent)
        {
            // Segments are not trimmed, so spaces around the semicolons stay in the values. A
            // semicolon inside any value moves every later segment.
            string content = smsContent.Replace("；", ";").Replace("：", ":");
            content = content.Trim();
            this._YWLX = content.Split(';')[0];
            this._Des = content.Split(';')[1];
            // Only the text after the first colon is kept, which strips the label.
            this._cCode = content.Split(';')[2].Substring(content.Split(';')[2].IndexOf(':') + 1);
            this._Remark = content.Split(';')[3];
            // Cutting at the first colon lets a time keep its own colons: "label:10:30" yields
            // "10:30".
            this._CreateDate = content.Split(';')[4].Substring(content.Split(';')[4].IndexOf(':') + 1);
        }

        public override string ToWXTemplateJson(string touser, string templateid)
        {
            if (!Validation()) return "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("{");
            sb.Append("\"touser\":\"" + touser + "\",");
            sb.Append("\"template_id\":\"" + templateid + "\",");
            sb.Append("\"url\":\"\",");
            sb.Append("\"topcolor\":\"#FF0000\",");
            sb.Append("\"data\":{");
            sb.Append("\"first\":{");
            sb.Append("\"value\":\"" + ToJsonValue(_Des) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword1\":{");
            sb.Append("\"value\":\"" + ToJsonValue(_cCode) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword2\":{");
            sb.Append("\"value\":\"" + ToJsonValue(_YWLX) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword3\":{");
            sb.Append("\"value\":\"" + ToJsonValue(_CreateDate) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            // Written without a check, since Validation has already ensured _Remark is non-empty.
            // CRLFs become LF before escaping.
            sb.Append("\"remark\":{");
            sb.Append("\"value\":\"" + ToJsonValue(_Remark.Replace("\r\n", "\n")) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("}");
            sb.Append("}");
            sb.Append("}");
            return sb.ToString();
        }
    }
}
