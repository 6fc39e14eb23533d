/*
 * Models an interface-task status reminder with point code 0012. Its content is a description, a
 * begin and end time, and a status body held in Remark. Each renderer calls Validation, which
 * throws when any of these four fields or the business type is empty. ResolveContent parses the
 * ToSmsString layout Description(Begin至End)：followed by a line break and the body. The parsed body
 * keeps that leading line break, which is why every renderer strips leading CR and LF from Remark.
 */
using System;
using System.Text;

namespace WELROLOR.MES.BLL.SMS
{
    /// <summary>
    ///     0012JKRWZT:接口任务状态
    /// </summary>
    public class TaskStatusReminderSms : SMS
    {
        /// <summary>
        /// Defaults to the reminder type name, so BusinessType passes Validation unless it is
        /// cleared.
        /// </summary>
        private string _YWLX = "接口任务状态提醒";
        private string _Des = "";
        private string _BeginDate = "";
        private string _EndDate = "";
        private string _Remark = "";

        public TaskStatusReminderSms()
        {
            this.PointCode = "0012";
        }

        /// <summary>
        /// PointCode is assigned after the base constructor runs, so 0012 overrides any value set
        /// there.
        /// </summary>
        public TaskStatusReminderSms(string smsContent) : base(smsContent)
        {
            this.PointCode = "0012";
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
        ///     起始时间
        /// </summary>
        public string BeginDate
        {
            get { return _BeginDate; }
            set { _BeginDate = value; }
        }

        /// <summary>
        ///     截止时间
        /// </summary>
        public string EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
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
        /// Unlike the other notices, Remark is required here because it carries the status body,
        /// and the message calls it 状态. Checks run in the order shown and throw on the first empty
        /// field.
        /// </summary>
        protected override bool Validation()
        {
            if (string.IsNullOrEmpty(_Des))
                throw new Exception("描述(TaskStatusReminderSms.Description)不能为空");

            if (string.IsNullOrEmpty(_YWLX))
                throw new Exception("业务类型(TaskStatusReminderSms.BusinessType)不能为空");

            if (string.IsNullOrEmpty(_BeginDate))
                throw new Exception("起始时间(TaskStatusReminderSms.BeginDate)不能为空");

            if (string.IsNullOrEmpty(_EndDate))
                throw new Exception("截止时间(TaskStatusReminderSms.EndDate)不能为空");

            if (string.IsNullOrEmpty(_Remark))
                throw new Exception("状态(TaskStatusReminderSms.Remark)不能为空");

            return true;
        }

        /// <summary>
        /// 转换格式
        /// </summary>
        /// <returns></returns>
        protected override string ToSmsString()
        {
            if (!this.Validation())
                return "";

            // For example, Sync, T1, T2 and a Remark of \r\nerr give Sync(T1至T2)：\r\nerr; trimming
            // the Remark first leaves exactly one line break after the colon.
            return string.Format("{0}({1}至{2})：\r\n{3}"
                , this._Des //0
                , this._BeginDate //1
                , this._EndDate //2
                , this._Remark.TrimStart('\r', '\n')); //3
        }

        /// <summary>
        /// 转换为阿里云短信格式
        /// </summary>
        /// <returns></returns>
        public override string ToALiYunSMSString()
        {
            if (!this.Validation())
                return "";

            // Fills the template variables QSSJ, JZSJ and JKS with the begin time, the end time
            // and the trimmed body; the doubled braces are literal braces.
            return string.Format(@"{{""QSSJ"":""{0}"",""JZSJ"":""{1}"",""JKS"":""{2}""}}"
              , ToJsonValue(this._BeginDate) //0
              , ToJsonValue(this._EndDate) //1
              , ToJsonValue(this._Remark.TrimStart('\r', '\n'))); //2
        }

        /// <summary>
        /// 转换为微信通知格式
        /// </summary>
        /// <returns></returns>
        public override string ToWXString()
        {
            if (!this.Validation())
                return "";

            // The verbatim @"\n" pieces are a backslash plus n as text, and the body's CRLFs are
            // replaced by the same pair after its leading CR and LF are removed.
            string wxStr = "{0}";
            wxStr += @"\n起始时间：{1}";
            wxStr += @"\n截止时间：{2}";
            wxStr = string.Format(wxStr
                , this._Des
                , this._BeginDate
                , this._EndDate);

            if (!string.IsNullOrEmpty(this._Remark))
                wxStr += @"\n" + this._Remark.TrimStart('\r', '\n').Replace("\r\n", @"\n").Trim();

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

            // Email variant with real CRLF breaks; the body is appended after its leading CR and
            // LF are stripped.
            string wxStr = "{0}";
            wxStr += "\r\n起始时间：{1}";
            wxStr += "\r\n截止时间：{2}";
            wxStr = string.Format(wxStr
                , this._Des
                , this._BeginDate
                , this._EndDate);

            if (!string.IsNullOrEmpty(this._Remark))
                wxStr += "\r\n" + this._Remark.TrimStart('\r', '\n');

            return wxStr;
        }

        /// <summary>
        /// 解析消息
        /// </summary>
        /// <param name="smsContent"></param>
        public override void ResolveContent(string smsContent)
        {
            // Only ； and ： are normalized, so the header must use ASCII parentheses. For
            // Sync(T1至T2)：\r\nerr this gives Description Sync, BeginDate T1, EndDate T2 and Remark
            // \r\nerr.
            string content = smsContent.Replace("；", ";").Replace("：", ":").Trim();

            // Cuts just before the ")" of the first "):", giving Sync(T1至T2; text without "):"
            // makes Substring throw.
            this._Des = content.Substring(0, content.IndexOf("):"));
            string timeinfo = this._Des.Substring(this._Des.IndexOf("(") + 1).Trim();
            // Splits only when 至 appears after the first character; otherwise BeginDate and
            // EndDate keep their previous values.
            if (timeinfo.IndexOf("至") > 0)
            {
                this._BeginDate = timeinfo.Substring(0, timeinfo.IndexOf("至"));
                this._EndDate = timeinfo.Substring(timeinfo.IndexOf("至") + 1);
            }
            // Keeps the text before the first "("; a description with no "(" makes Substring(0,
            // -1) throw.
            this._Des = this._Des.Substring(0, this._Des.IndexOf("("));
            content = content.Substring(content.IndexOf("):") + 2);
            // The body keeps the line break that ToSmsString puts after the colon, and the
            // renderers strip it.
            this._Remark = content;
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

            // The remark object is always written here, because Validation already requires Remark
            // to be non-empty.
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
            // Joins the times as T1至T2, the same form that ResolveContent splits on 至.
            sb.Append("\"value\":\"" + ToJsonValue(string.Format("{0}至{1}", this._BeginDate, this._EndDate)) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("},");
            sb.Append("\"remark\":{");
            sb.Append("\"value\":\"" + ToJsonValue(this._Remark.TrimStart('\r', '\n').Replace("\r\n", "\n").Trim()) + "\",");
            sb.Append("\"color\":\"#173177\"");
            sb.Append("}");
            sb.Append("}");
            sb.Append("}");
            return sb.ToString();
        }
    }
}
