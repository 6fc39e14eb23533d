/*
 * Holds one record of fixed text fields, plus the EditionNumber and SerialNumber inherited from
 * SMS. It renders that record in several text forms, or rebuilds it from the SMS form. Every
 * renderer except ToALiYunSMSString calls Validation first, which throws on the first empty
 * required field, so the record must be filled through its properties or through ResolveContent
 * before any output is asked for. ResolveContent expects the bracket, parenthesis, colon and
 * semicolon layout that ToSmsString writes, and it also accepts full-width punctuation. Remark is
 * optional in every output.
 */
using System;

namespace WELROLOR.MES.BLL.SMS
{
    public class HaltStockInSms : SMS
    {
        /// <summary>
        /// _YWLX starts with a fixed non-empty value, so its Validation check passes unless a
        /// setter or ResolveContent replaces it. The other required fields start empty and must be
        /// assigned.
        /// </summary>
        private string _YWLX = "停制入库";
        private string _Des = "";
        private string _PinMing = "";
        private string _KH = "";
        private string _YWY = "";
        private string _Result = "";
        private string _Remark = "";

        public HaltStockInSms()
        {
            PointCode = "0015";
        }
        /// <summary>
        /// Field initializers run before the base constructor, so the defaults above already hold
        /// while base(smsContent) runs. PointCode is assigned only after that call returns, with
        /// the same value the parameterless constructor uses.
        /// </summary>
        public HaltStockInSms(string smsContent)
            : base(smsContent)
        {
            PointCode = "0015";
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

        public string PinMing
        {
            get
            {
                return _PinMing;
            }

            set
            {
                _PinMing = value;
            }
        }

        public string CustomerName
        {
            get
            {
                return _KH;
            }

            set
            {
                _KH = value;
            }
        }

        public string SalesRep
        {
            get
            {
                return _YWY;
            }

            set
            {
                _YWY = value;
            }
        }

        public string Result
        {
            get
            {
                return _Result;
            }

            set
            {
                _Result = value;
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
        /// Checks the fields in this order and throws on the first empty one, with the field named
        /// in the message. It returns true otherwise, and Remark is the only field left unchecked.
        /// </summary>
        protected override bool Validation()
        {
            if (String.IsNullOrEmpty(this.EditionNumber))
                throw new Exception("版号(_0015.BH)不能为空");
            if (String.IsNullOrEmpty(_PinMing))
                throw new Exception("品名(_0015.PinMing)不能为空");
            if (String.IsNullOrEmpty(_KH))
                throw new Exception("客户(_0015.KH)不能为空");
            if (String.IsNullOrEmpty(_YWY))
                throw new Exception("业务员(_0015.YWY)不能为空");
            if (String.IsNullOrEmpty(_Des))
                throw new Exception("描述(_0015.Description)不能为空");
            if (String.IsNullOrEmpty(_YWLX))
                throw new Exception("业务类型(_0015.YWLX)不能为空");
            if (String.IsNullOrEmpty(_Result))
                throw new Exception("状态(_0015.Result)不能为空");
            return true;
        }
        protected override string ToSmsString()
        {
            if (!Validation()) return "";
            // {8} is SerialNumber, so it sits inside the brackets after EditionNumber. With an
            // empty remark the string ends in a bare semicolon, which ResolveContent reads as no
            // remark.
            string msg = "{0}[{1},{8}]({2};{3})：{4};{5};{6};{7}";
            /*
             品名[版号,序号] （客户；业务员）：描述；业务类型；状态；备注
             */
            msg = string.Format(msg, _PinMing, this.EditionNumber, _KH, _YWY, _Des, _YWLX, _Result, _Remark, this.SerialNumber);
            return msg;
        }

        /// <summary>
        /// Returns an empty string without calling Validation, whatever the fields hold.
        /// </summary>
        public override string ToALiYunSMSString()
        {
            return "";
        }

        public override string ToWXString()
        {
            if (!Validation()) return "";
            // Each break here is a backslash followed by n, not a newline character, so the text
            // reads as line breaks once it is placed inside a JSON string. Remark CRLFs are turned
            // into the same two characters.
            string msg = "{0}";
            msg += "\\n业务类型：{1}";
            msg += "\\n客    户：{2}";
            msg += "\\n业 务 员：{3}";
            msg += "\\n货    品：{4}[{5},{7}]";
            msg += "\\n状    态：{6}";
            msg = string.Format(msg, _Des, _YWLX, _KH, _YWY, _PinMing, this.EditionNumber, _Result, this.SerialNumber);
            if (!String.IsNullOrEmpty(_Remark))
                msg += "\\n" + _Remark.Replace("\r\n", "\\n");
            return msg;
        }

        public override string ToEmailString()
        {
            if (!Validation()) return "";
            string msg = "{0}";
            msg += "\r\n业务类型：{1}";
            msg += "\r\n客    户：{2}";
            msg += "\r\n业 务 员：{3}";
            msg += "\r\n货    品：{4}[{5},{7}]";
            msg += "\r\n状    态：{6}";
            msg = string.Format(msg, _Des, _YWLX, _KH, _YWY, _PinMing, this.EditionNumber, _Result, this.SerialNumber);
            // The remark is appended with its own CRLFs unchanged.
            if (!String.IsNullOrEmpty(_Remark))
                msg += "\r\n" + _Remark;
            return msg;
        }

        public override void ResolveContent(string smsContent)
        {
            // Full-width semicolons and colons become ASCII, and a full-width close parenthesis
            // right before the colon becomes ASCII too, so the search for "):" below finds where
            // the header ends.
            string content = smsContent.Replace("；", ";").Replace("：", ":").Replace("）:", "):");
            content = content.Trim();
            // Example: "A[B1,7](C;D):E;F;G;H" gives the header "A[B1,7](C;D)" and the body
            // "E;F;G;H". The header is then cut at "](" into "A[B1,7]" and the client part "C;D)".
            string info = content.Substring(0, content.IndexOf("):") + 1).Replace("（", "(").Replace("）", ")");
            content = content.Substring(content.IndexOf("):") + 2);
            string clientInfo = info.Substring(info.IndexOf("](") + 2);
            info = info.Substring(0, info.IndexOf("](") + 1);
            // LastIndexOf means a "[" inside PinMing stays in PinMing. From "A[B1,7]" this gives
            // "A" and then "B1,7" once the closing bracket is dropped.
            _PinMing = info.Substring(0, info.LastIndexOf("[")).Trim();
            this.EditionNumber = info.Substring(info.LastIndexOf("[") + 1).Trim();
            this.EditionNumber = this.EditionNumber.Substring(0, this.EditionNumber.Length - 1);
            // The serial is whatever follows the first comma. With no comma, the serial is empty.
            this.SerialNumber = this.EditionNumber.Contains(",") ? this.EditionNumber.Substring(this.EditionNumber.IndexOf(",") + 1).Trim() : "";
            this.EditionNumber = this.EditionNumber.Split(',')[0];
            // Drops the closing parenthesis, so "C;D)" gives _KH "C" and _YWY "D".
            clientInfo = clientInfo.Substring(0, clientInfo.Length - 1);
            this._KH = clientInfo.Split(';')[0].Trim();
            this._YWY = clientInfo.Split(';')[1].Trim();
            // Each body field runs up to the next semicolon, and the rest is cut past it. From
            // "E;F;G;H" this yields _Des "E", _YWLX "F" and _Result "G", and leaves "G;H".
            this._Des = content.Split(';')[0].Trim();
            content = content.Substring(content.IndexOf(";") + 1);
            this._YWLX = content.Split(';')[0].Trim();
            content = content.Substring(content.IndexOf(";") + 1);
            this._Result = content.Split(';')[0].Trim();
            // Remark is everything after the semicolon that ends _Result, later semicolons
            // included, so "G;H;I" gives "H;I". With no such semicolon, or with nothing after it,
            // _Remark keeps its prior value.
            if (content.Contains(";"))
                content = content.Substring(content.IndexOf(";")).Trim();
            if (content.StartsWith(";") && content.Length > 1)
                _Remark = content.Substring(1).Trim();
        }

        /// <summary>
        /// Fixed template layout: first is the description, keyword1 to keyword5 are business type,
        /// customer, sales rep, product[edition,serial] and result. Field values are JSON-escaped.
        /// </summary>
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
            sb.Append("\"value\":\"" + ToJsonValue(_YWLX) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword2\":{");
            sb.Append("\"value\":\"" + ToJsonValue(_KH) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword3\":{");
            sb.Append("\"value\":\"" + ToJsonValue(_YWY) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword4\":{");
            // keyword4 repeats the bracket layout of ToSmsString. With an empty SerialNumber it
            // ends in "[B1,]".
            sb.Append("\"value\":\"" + ToJsonValue(string.Format("{0}[{1},{2}]", _PinMing, this.EditionNumber, this.SerialNumber)) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword5\":{");
            sb.Append("\"value\":\"" + ToJsonValue(_Result) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("}");
            // The remark block, with its leading comma, is written only when _Remark is not the
            // empty string. CRLFs become LF before escaping.
            if (_Remark != "")
            {
                sb.Append(",\"remark\":{");
                sb.Append("\"value\":\"" + ToJsonValue(_Remark.Replace("\r\n", "\n")) + "\",");
                sb.Append("\"color\":\"#173177\"");
                sb.Append("}");
            }
            sb.Append("}");
            sb.Append("}");
            return sb.ToString();
        }


    }
}
