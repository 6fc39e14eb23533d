/*
 * Holds a record of _YWLX, _Des and _Banhao, and renders it as a colon-separated SMS line, a
 * one-key JSON object, two multi-line texts and a template JSON. Every renderer calls Validation
 * first. Since _YWLX and _Des start non-empty, _Banhao is the field that must be set before
 * output. ResolveContent reads back the colon-separated form, but only its second and third parts.
 */
using System;

namespace WELROLOR.MES.BLL.SMS
{
    public class TaskStatusMonitorSms : SMS
    {
        private string _YWLX = "接口任务状态监控";
        /// <summary>
        /// Both defaults are non-empty, so Validation passes for these two fields unless a caller
        /// clears them.
        /// </summary>
        private string _Des = "销售订单未创建";
        private string _Banhao = "";
        private string _Remark = "";

        public TaskStatusMonitorSms()
        {
            PointCode = "0022";
        }
        public TaskStatusMonitorSms(string smsContent)
            : base(smsContent)
        {
            // Field initializers run before base(smsContent), so the defaults hold during that
            // call. PointCode is assigned afterwards.
            PointCode = "0022";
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

        public string Banhao
        {
            get
            {
                return _Banhao;
            }

            set
            {
                _Banhao = value;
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
        /// Throws on the first empty field in this order, with no check on _Remark.
        /// </summary>
        protected override bool Validation()
        {
            if (String.IsNullOrEmpty(_Des))
                throw new Exception("描述(_0022.Description)不能为空");
            if (String.IsNullOrEmpty(_YWLX))
                throw new Exception("业务类型(_0022.YWLX)不能为空");
            if (String.IsNullOrEmpty(_Banhao))
                throw new Exception("版号(_0022.Banhao)不能为空");
            return true;
        }
        protected override string ToSmsString()
        {
            if (!Validation()) return "";
            // Full-width colons separate the three values, and ResolveContent splits on them.
            return string.Format(@"{0}：{1}：{2}", _YWLX, _Des, _Banhao);
        }

        public override string ToALiYunSMSString()
        {
            if (!Validation()) return "";
            return string.Format(@"{{""BH"":""{0}""}}", ToJsonValue(_Banhao));
        }

        public override string ToWXString()
        {
            if (!Validation()) return "";
            // The first line is _YWLX, and the two labelled lines carry _Des and _Banhao. These
            // breaks are real newline characters.
            string msg = "{0}";
            msg += "\n监控类型：{1}";
            msg += "\n版号：{2}";
            msg = string.Format(msg, _YWLX, _Des, _Banhao);
            return msg;
        }

        public override string ToEmailString()
        {
            if (!Validation()) return "";
            string msg = "{0}";
            msg += "\r\n监控类型：{1}";
            msg += "\r\n版号：{2}";
            msg = string.Format(msg, _YWLX, _Des, _Banhao);
            return msg;
        }

        public override void ResolveContent(string smsContent)
        {
            // Example: "T：D：B" becomes "T:D:B" and splits into three parts. Part 0 is skipped, so
            // _YWLX keeps its current value, and a colon inside the third part cuts _Banhao short.
            string content = smsContent.Replace("：", ":").Trim();
            string[] segments = content.Split(':');
            _Des=segments[1];
            _Banhao=segments[2];
        }

        public override string ToWXTemplateJson(string touser, string templateid)
        {
            // _YWLX goes to first, _Des to keyword1 and _Banhao to keyword2. There is no remark
            // block, and each value goes through ToJsonValue.
            if (!Validation()) return "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("{");
            sb.Append("\"touser\":\"" + touser + "\",");
            sb.Append("\"template_id\":\"" + templateid + "\",");
            sb.Append("\"url\":\"\",");
            sb.Append("\"topcolor\":\"#FF0000\",");
            sb.Append("\"data\":{");
            sb.Append("\"first\":{");
            sb.Append("\"value\":\"" + ToJsonValue(_YWLX) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword1\":{");
            sb.Append("\"value\":\"" + ToJsonValue(_Des) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"keyword2\":{");
            sb.Append("\"value\":\"" + ToJsonValue(string.Format("{0}",_Banhao)) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("}");
            sb.Append("}");
            sb.Append("}");
            return sb.ToString();
        }
    }
}
