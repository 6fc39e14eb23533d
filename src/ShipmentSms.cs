/*
 * Holds one record of fixed text fields, plus the inherited EditionNumber and SerialNumber. It
 * renders that record as an SMS line, a four-key JSON object, two multi-line texts or a template
 * JSON, and can rebuild it from the SMS line. Every renderer calls Validation first, which throws
 * on the first empty required field, so the fields must be set through properties or
 * ResolveContent beforehand. The parser reads the header "PinMing[edition,serial](KH;YWY)" up to
 * the first colon, and then the semicolon-separated body. Remark is optional everywhere.
 */
using System;

namespace WELROLOR.MES.BLL.SMS
{
    public class ShipmentSms : SMS
    {
        /// <summary>
        /// The fixed non-empty default passes the _YWLX check. ResolveContent overwrites it with
        /// the parsed value.
        /// </summary>
        private string _YWLX = "成品发货";
        private string _Des = "";
        private string _PinMing = "";
        private string _KH = "";
        private string _YWY = "";
        private string _Result = "";
        private string _Remark = "";

        public ShipmentSms()
        {
            PointCode = "0016";
        }
        public ShipmentSms(string smsContent)
            : base(smsContent)
        {
            // Field initializers run before base(smsContent), so the defaults above are in place
            // during that call. PointCode is assigned after it returns.
            PointCode = "0016";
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
        /// Throws on the first empty field in this order, naming it in the message. _Remark is
        /// never checked, so it may stay empty.
        /// </summary>
        protected override bool Validation()
        {
            if (String.IsNullOrEmpty(this.EditionNumber))
                throw new Exception("版号(_0016.BH)不能为空");
            if (String.IsNullOrEmpty(_PinMing))
                throw new Exception("品名(_0016.PinMing)不能为空");
            if (String.IsNullOrEmpty(_KH))
                throw new Exception("客户(_0016.KH)不能为空");
            if (String.IsNullOrEmpty(_YWY))
                throw new Exception("业务员(_0016.YWY)不能为空");
            if (String.IsNullOrEmpty(_Des))
                throw new Exception("描述(_0016.Description)不能为空");
            if (String.IsNullOrEmpty(_YWLX))
                throw new Exception("业务类型(_0016.YWLX)不能为空");
            if (String.IsNullOrEmpty(_Result))
                throw new Exception("状态(_0016.Result)不能为空");
            return true;
        }
        protected override string ToSmsString()
        {
            if (!Validation()) return "";
            // {8} is SerialNumber, placed after EditionNumber inside the brackets. An empty remark
            // leaves a trailing semicolon, which ResolveContent ignores.
            string msg = "{0}[{1},{8}]({2};{3})：{4};{5};{6};{7}";
            /*
             品名[版号,序号] （客户；业务员）：描述；业务类型；状态；备注
             */
            msg = string.Format(msg, _PinMing, this.EditionNumber, _KH, _YWY, _Des, _YWLX, _Result, _Remark, this.SerialNumber);
            return msg;
        }

        public override string ToALiYunSMSString()
        {
            if (!Validation()) return "";
            // The doubled braces produce literal JSON braces in string.Format. The values are
            // JSON-escaped.
            return string.Format("{{\"BH\":\"{0}\",\"XH\":\"{1}\",\"KH\":\"{2}\",\"PM\":\"{3}\"}}", ToJsonValue(this.EditionNumber), ToJsonValue(this.SerialNumber), ToJsonValue(_KH), ToJsonValue(_PinMing));
        }

        public override string ToWXString()
        {
            if (!Validation()) return "";
            string msg = "{0}";
            msg += "\\n业务类型：{1}";
            msg += "\\n客    户：{2}";
            msg += "\\n业 务 员：{3}";
            msg += "\\n货    品：{4}[{5},{7}]";
            msg += "\\n状    态：{6}";
            // Breaks are a backslash followed by n rather than newline characters, so they become
            // line breaks once the text sits inside a JSON string. Remark CRLFs below are
            // converted the same way.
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
            if (!String.IsNullOrEmpty(_Remark))
                msg += "\r\n" + _Remark;
            return msg;
        }

        public override void ResolveContent(string smsContent)
        {
            // Only semicolons and colons are normalised at this point. Full-width parentheses are
            // converted inside the header after the split.
            string content = smsContent.Replace("；", ";").Replace("：", ":");
            content = content.Trim();
            // The header is everything before the first colon anywhere in the line, so a colon
            // inside PinMing, the edition, KH or YWY ends the header early. Example:
            // "A[B1,7](C;D):E;F;G;H" gives the header "A[B1,7](C;D)" and the body "E;F;G;H".
            string info = content.Split(':')[0].Replace("（", "(").Replace("）", ")");
            content = content.Substring(content.IndexOf(":") + 1);
            // Cutting at "](" splits "A[B1,7](C;D)" into "A[B1,7]" and "C;D)". LastIndexOf("[")
            // then keeps any earlier bracket inside PinMing, giving PinMing "A".
            string clientInfo = info.Substring(info.IndexOf("](") + 2);
            info = info.Substring(0, info.IndexOf("](") + 1);
            _PinMing = info.Substring(0, info.LastIndexOf("[")).Trim();
            this.EditionNumber = info.Substring(info.LastIndexOf("[") + 1).Trim();
            // Drops the closing bracket: "B1,7]" becomes "B1,7", which then splits into
            // EditionNumber "B1" and SerialNumber "7".
            this.EditionNumber = this.EditionNumber.Substring(0, this.EditionNumber.Length - 1);
            // With no comma in the bracket, the serial is empty.
            this.SerialNumber = this.EditionNumber.Contains(",") ? this.EditionNumber.Substring(this.EditionNumber.IndexOf(",") + 1).Trim() : "";
            this.EditionNumber = this.EditionNumber.Split(',')[0];
            // Removes the trailing parenthesis, so "C;D)" yields _KH "C" and _YWY "D".
            clientInfo = clientInfo.Substring(0, clientInfo.Length - 1);
            this._KH = clientInfo.Split(';')[0].Trim();
            this._YWY = clientInfo.Split(';')[1].Trim();
            // Three fields are peeled off in turn, each up to the next semicolon. "E;F;G;H" gives
            // _Des "E", _YWLX "F" and _Result "G", and leaves "G;H".
            this._Des = content.Split(';')[0].Trim();
            content = content.Substring(content.IndexOf(";") + 1);
            this._YWLX = content.Split(';')[0].Trim();
            content = content.Substring(content.IndexOf(";") + 1);
            this._Result = content.Split(';')[0].Trim();
            // Remark is everything after the semicolon that follows _Result, later semicolons
            // included. A missing or empty remark leaves _Remark at its prior value.
            if (content.Contains(";"))
                content = content.Substring(content.IndexOf(";")).Trim();
            if (content.StartsWith(";") && content.Length > 1)
                _Remark = content.Substring(1).Trim();
        }

        /// <summary>
        /// The template maps _Des to first, _YWLX, _KH and _YWY to keyword1 to keyword3, the
        /// bracketed product string to keyword4 and _Result to keyword5. The remark block is added
        /// only for a non-empty _Remark, and every field value goes through ToJsonValue.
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
            // An empty SerialNumber still leaves the comma, as in "A[B1,]".
            sb.Append("\"value\":\"" + ToJsonValue(string.Format("{0}[{1},{2}]", _PinMing, this.EditionNumber, this.SerialNumber)) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword5\":{");
            sb.Append("\"value\":\"" + ToJsonValue(_Result) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("}");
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
