/*
 * Models outbound notification messages: an abstract base holds the fields every message shares,
 * and each subclass adds its own business fields. A subclass can be filled through property
 * setters or by passing plain text to its string constructor, which parses it with ResolveContent.
 * The same fields are then rendered as an SMS body, a ToWXString text, template-message JSON, an
 * email body or an Aliyun template parameter string. Each renderer that builds text calls the
 * subclass Validation first, and Validation throws on the first empty required field. Save sends
 * the ToSmsString output and the base fields to the HD_sp_SMS_AddNew procedure, and the shared
 * ToJsonValue helper escapes values written into hand-built JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WELROLOR.MES.BLL.SMS
{
    /// <summary>
    /// 短信基类
    /// 对于不同的短信内容，该类的使用方式分两个步骤
    /// 设置日志属性=>Save 
    /// </summary>
    public abstract class SMS
    {
        /// <summary>
        /// 访问点代码
        /// 访问点代码是所有权限的根
        /// </summary>
        private string _PointCode = "0000";

        /// <summary>
        /// 日志发送时间
        /// </summary>
        private string _SendTime = "";

        /// <summary>
        /// 日志写入者
        /// </summary>
        private string _Sender = "";

        /// <summary>
        /// 业务类型
        /// </summary>
        public abstract string BusinessType { get; set; }

        /// <summary>
        /// 日志描述
        /// </summary>
        public abstract string Description { get; set; }

        /// <summary>
        /// 版号（品名）
        /// </summary>
        private string _BH = "";

        /// <summary>
        /// 序号（印上单文件名）
        /// </summary>
        private string _XH = "";

        /// <summary>
        /// 短信接收者
        /// </summary>
        private string _Receiver = "";

        /// <summary>
        /// 内容验证
        /// </summary>
        /// <returns></returns>
        protected abstract bool Validation();

        /// <summary>
        /// 返回短信内容（最多带占位符70个字）
        /// </summary>
        /// <returns></returns>
        protected abstract string ToSmsString();

        /// <summary>
        /// 返回阿里云短信服务平台模板字符串
        /// </summary>
        /// <returns></returns>
        public abstract string ToALiYunSMSString();

        /// <summary>
        /// 返回微信内容
        /// </summary>
        /// <returns></returns>
        public abstract string ToWXString();

        /// <summary>
        /// 返回邮件内容
        /// </summary>
        /// <returns></returns>
        public abstract string ToEmailString();

        /// <summary>
        /// 解析整理，将常规形式的短信内容整理为可使用形式的短信内容
        /// </summary>
        /// <param name="smsContent"></param>
        public abstract void ResolveContent(string smsContent);

        /// <summary>
        /// 返回微信模板消息Json
        /// </summary>
        /// <returns></returns>
        public abstract string ToWXTemplateJson(string touser,string templateid);
     
        /// <summary>
        /// 构造函数 
        /// </summary>
        public SMS() { }

        /// <summary>
        /// 具有短信内容的构造函数
        /// </summary>
        /// <param name="smsContent"></param>
        public SMS(string smsContent)
        {
            // This is a virtual call from the base constructor. C# runs the subclass field
            // initializers before this constructor, so values parsed here are kept. The subclass
            // constructor body runs afterwards and sets PointCode. An exception from parsing
            // malformed text leaves this constructor, so no object is created.
            ResolveContent(smsContent);
        }

        /// <summary>
        /// 访问点代码
        /// </summary>
        public string PointCode
        {
            // Every subclass constructor overwrites this value with its own code: 0000, 0001,
            // 0002, 0003 or 0005 depending on the type. Save passes it as p_Point.
            get { return _PointCode; }
            set { _PointCode = value; }
        }

        /// <summary>
        /// 日志发送时间
        /// </summary>
        public string SendTime
        {
            // Kept as plain text and passed to Save unchanged; nothing here parses or checks its
            // format.
            get { return _SendTime; }
            set { _SendTime = value; }
        }

        /// <summary>
        /// 日志写入者
        /// </summary>
        public string Sender
        {
            get { return _Sender; }
            set { _Sender = value; }
        }

        /// <summary>
        /// 版号（品名）
        /// </summary>
        public string EditionNumber
        {
            // EditionNumber reads and writes _BH. The parsers of OrderSubmitSms, ReviewSms and
            // ContractApprovalSms fill it, and their validations require it. DocumentApprovalSms
            // and VerificationCodeSms never read it.
            get { return _BH; }
            set { _BH = value; }
        }

        /// <summary>
        /// 序号（印上单文件名）
        /// </summary>
        public string SerialNumber
        {
            // SerialNumber reads and writes _XH. Only ContractApprovalSms parses and renders it,
            // and no Validation requires it, so an empty value renders as a bare trailing comma
            // inside the brackets.
            get { return _XH; }
            set { _XH = value; }
        }

        /// <summary>
        /// 短信接收者
        /// </summary>
        public string Receiver
        {
            // Receiver is only stored and passed to Save. The template JSON methods take their
            // recipient from the touser argument, not from this property.
            get { return _Receiver; }
            set { _Receiver = value; }
        }   

        /// <summary>
        /// 保存短信到数据库
        /// </summary>
        public void Save()
        {
            // ToSmsString runs the subclass Validation, so a missing required field throws here
            // and no parameters are built. VerificationCodeSms returns an empty string without
            // validating, so its p_Content is empty.
            string SmsContent = ToSmsString();
            string ProcedureName = "HD_sp_SMS_AddNew";
            // Values are the current strings, including SendTime, added without conversion or
            // checks. Each key is added once, so Add cannot hit a duplicate.
            Dictionary<string, Object> ParamList = new Dictionary<string, Object>();
            ParamList.Add("p_Point", _PointCode);
            ParamList.Add("p_SendTime", _SendTime);
            ParamList.Add("p_Content", SmsContent);
            ParamList.Add("p_Sender", _Sender);
            // p_BanHao and p_XuHao carry EditionNumber and SerialNumber through their backing
            // fields.
            ParamList.Add("p_BanHao", _BH);
            ParamList.Add("p_XuHao", _XH);
            ParamList.Add("p_Receiver", _Receiver);
            // Hands the procedure name and parameter map to DB.ExecuteNonQueryByProcedure. Save
            // has no try block, so anything that call throws reaches the caller of Save.
            DB.ExecuteNonQueryByProcedure(ProcedureName, ParamList);
        }

        /// <summary>
        /// 转义为Json字符串的值（不含两侧引号），null 按空字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected static string ToJsonValue(string value)
        {
            // JsonEncodedText escapes double quotes, backslashes and control characters. The
            // relaxed encoder leaves Chinese text as it is, so the result can go straight between
            // the quotes of hand-built JSON. For example, a"b followed by a line break comes back
            // as a\"b\n with backslash escapes.
            return System.Text.Json.JsonEncodedText.Encode(value ?? "", System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString();
        }
    }

    /// <summary>
    /// 短信验证码
    /// </summary>
    public class VerificationCodeSms : SMS
    {
        /// <summary>
        /// 业务类型
        /// </summary>
        private string _YWLX = "";

        /// <summary>
        /// 业务类型
        /// </summary>
        public override string BusinessType
        {
            // BusinessType and Description are only stored for this type; ToALiYunSMSString reads
            // only the code.
            get { return _YWLX; }
            set { _YWLX = value; }
        }

        /// <summary>
        /// 日志描述
        /// </summary>
        private string _Des = "";

        /// <summary>
        /// 日志描述
        /// </summary>
        public override string Description
        {
            get { return this._Des; }
            set { this._Des = value; }
        }

        /// <summary>
        /// 验证码
        /// </summary>
        string code = "";

        /// <summary>
        /// 构造方法
        /// </summary>
        public VerificationCodeSms()
        {
            // Verification messages keep the base point code 0000; the string constructor sets the
            // same value after the base constructor has parsed the text.
            this.PointCode = "0000";
        }

        /// <summary>
        /// 带短信内容的构造函数
        /// </summary>
        /// <param name="smsContent"></param>
        public VerificationCodeSms(string smsContent):base(smsContent)
        {
            this.PointCode = "0000";
        }

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        protected override bool Validation()
        {
            // Validation never returns false here. An empty code throws, so callers that test the
            // result only ever see true.
            if (string.IsNullOrEmpty(code)) throw new Exception("验证码(VerificationCodeSms.code)不能为空");
            else return true;
        }

        /// <summary>
        /// 占位符上限70个字
        /// </summary>
        /// <returns></returns>
        protected override string ToSmsString()
        {
            // Returns an empty body without validating, so Save on a verification message stores
            // empty content. The parsed code is used only by ToALiYunSMSString.
            return "";
        }

        /// <summary>
        /// 返回阿里云短信服务平台模板字符串
        /// </summary>
        /// <returns></returns>
        public override string ToALiYunSMSString()
        {
            // Throws if no code was parsed or set; the false branch is never taken because
            // Validation throws instead.
            if (!this.Validation()) return "";
            // Doubled braces become literal braces, so the code 123456 gives {"code":"123456"}, a
            // one-key JSON object.
            return string.Format("{{\"code\":\"{0}\"}}", ToJsonValue(code));
        }

        /// <summary>
        /// 返回微信内容
        /// </summary>
        /// <returns></returns>
        public override string ToWXString()
        {
            // Verification messages have no text for this channel, so callers get an empty string.
            return "";
        }

        /// <summary>
        /// 返回邮件内容
        /// </summary>
        /// <returns></returns>
        public override string ToEmailString()
        {
            // No email body either; the result is empty whatever the code holds.
            return "";
        }

        /// <summary>
        /// 解析短信
        /// </summary>
        /// <param name="smsContent"></param>
        public override void ResolveContent(string smsContent)
        {
            // Takes the six characters right after the five-character marker 动态验证码. For
            // 您的动态验证码123456，请勿泄露 the start index is the marker index plus 5, so code becomes
            // 123456. Fewer than six characters after the marker make Substring throw
            // ArgumentOutOfRangeException, and a null argument throws before that.
            code = smsContent.Substring(smsContent.IndexOf("动态验证码")+"动态验证码".Length, 6);
        }

        /// <summary>
        /// 返回微信模板消息Json
        /// </summary>
        /// <returns></returns>
        public override string ToWXTemplateJson(string touser, string templateid)
        {
            // Returns an empty string, not a JSON object, so this type has no template payload.
            return "";
        }
    }

    /// <summary>
    /// 扩展案例（样本）
    /// </summary>
    public class OrderSubmitSms : SMS
    {
        /// <summary>
        /// 业务类型
        /// 通用
        /// </summary>
        private string _YWLX = "业务提交";

        /// <summary>
        /// 日志描述
        /// 根据实际情况可进行
        /// </summary>
        private string _Des = "";

        /// <summary>
        /// 单号
        /// </summary>
        private string _OrderCode = "";

        /// <summary>
        /// 货品名称
        /// </summary>
        private string _PinMing = "";

        /// <summary>
        /// 客户
        /// </summary>
        private string _KH = "";

        /// <summary>
        /// 业务员
        /// </summary>
        private string _YWY = "";

        /// <summary>
        /// 备注
        /// </summary>
        private string _Remark = "";

        /// <summary>
        /// 构造方法
        /// </summary>
        public OrderSubmitSms()
        {
            // Order submissions use point code 0001; the string constructor sets the same value
            // after the base constructor has parsed the text.
            this.PointCode = "0001";
        }

        /// <summary>
        /// 带短信内容的构造函数
        /// </summary>
        /// <param name="smsContent"></param>
        public OrderSubmitSms(string smsContent) : base(smsContent)
        {
            this.PointCode = "0001";
        }

        #region 属性

        /// <summary>
        /// 业务类型
        /// </summary>
        public override string BusinessType
        {
            // The type defaults to 业务提交, and ResolveContent never assigns it. Parsed orders keep
            // that default unless the property is set.
            get { return _YWLX; }
            set { _YWLX = value; }
        }

        /// <summary>
        /// 日志描述
        /// </summary>
        public override string Description
        {
            get { return this._Des; }
            set { this._Des = value; }
        }

        /// <summary>
        /// 单号
        /// </summary>
        public string OrderCode
        {
            get { return _OrderCode; }
            set { _OrderCode = value; }
        }

        /// <summary>
        /// 品名
        /// </summary>
        public string PinMing
        {
            get { return _PinMing; }
            set { _PinMing = value; }
        }

        /// <summary>
        /// 客户
        /// </summary>
        public string Customer
        {
            get { return _KH; }
            set { _KH = value; }
        }

        /// <summary>
        /// 业务员
        /// </summary>
        public string Salesperson
        {
            get { return _YWY; }
            set { _YWY = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        #endregion

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        protected override bool Validation()
        {
            // Checks run in a fixed order: OrderCode, PinMing, EditionNumber, Customer,
            // Salesperson, Description, BusinessType. The first empty field throws with its own
            // message, so an order missing both OrderCode and Customer reports only OrderCode.
            // Remark and SerialNumber are not checked.
            if (string.IsNullOrEmpty(_OrderCode)) throw new Exception("单号(OrderSubmitSms.OrderCode)不能为空");
            else if (string.IsNullOrEmpty(_PinMing)) throw new Exception(" 品名(OrderSubmitSms.PinMing)不能为空");
            else if (string.IsNullOrEmpty(this.EditionNumber)) throw new Exception(" 版号(OrderSubmitSms.EditionNumber)不能为空");
            else if (string.IsNullOrEmpty(_KH)) throw new Exception("客户(OrderSubmitSms.Customer)不能为空");
            else if (string.IsNullOrEmpty(_YWY)) throw new Exception("业务员(OrderSubmitSms.Salesperson)不能为空");
            else if (string.IsNullOrEmpty(_Des)) throw new Exception("描述(OrderSubmitSms.Description)不能为空");
            else if (string.IsNullOrEmpty(_YWLX)) throw new Exception("业务类型(OrderSubmitSms.BusinessType)不能为空");
            // Reached only when every checked field is non-empty; no path returns false.
            return true;
        }

        /// <summary>
        /// 占位符上限70个字
        /// </summary>
        /// <returns></returns>
        protected override string ToSmsString()
        {
            // Validation throws instead of returning false, so the empty-string branch is not
            // reached and an incomplete order surfaces as an exception from Save.
            if (!this.Validation()) return "";
            else
            {
                // Doubled braces make the output a JSON object. This JSON string is what Save
                // stores as the order message content. Values are JSON-escaped.
                string strFormat = "{{\"Pinming\":\"{0}\",\"Banhao\":\"{1}\",\"Danhao\":\"{2}\",\"Kehu\":\"{3}\",\"YWY\":\"{4}\",\"BZ\":\"{5}\"}}";
                // For 产品A, B12, D001, 客户X, Y1 and no remark the result is
                // {"Pinming":"产品A","Banhao":"B12","Danhao":"D001","Kehu":"客户X","YWY":"Y1","BZ":""}.
                // The BZ key is written even when the remark is empty.
                return string.Format(strFormat, ToJsonValue(_PinMing), ToJsonValue(this.EditionNumber), ToJsonValue(_OrderCode), ToJsonValue(_KH), ToJsonValue(_YWY), ToJsonValue(_Remark));
            }
        }

        /// <summary>
        /// 返回阿里云短信服务平台模板字符串
        /// </summary>
        /// <returns></returns>
        public override string ToALiYunSMSString()
        {
            // Order messages have no Aliyun template parameters; the result is always empty.
            return "";
        }

        /// <summary>
        /// 返回微信内容
        /// </summary>
        /// <returns></returns>
        public override string ToWXString()
        {
            // Validation runs first, so an incomplete order throws instead of producing partial
            // text.
            if (!this.Validation()) return "";
            else
            {
                string ret = "{0}";
                // The verbatim strings make \n a two-character backslash-n rather than a line
                // break, so the result holds literal escape sequences. A JSON parser reads these
                // as newlines only if the text sits inside a JSON string.
                ret += @"\n单  号：{1}";
                ret += @"\n客  户：{2}";
                ret += @"\n业务员：{3}";
                ret += @"\n货  品：{4}[{5}]";
                // Placeholders {0} to {5} take Description, OrderCode, Customer, Salesperson,
                // PinMing and EditionNumber, so the goods line reads 产品A[B12]. Values are inserted
                // as given, without ToJsonValue.
                ret = string.Format(ret,
                    _Des,
                    _OrderCode,
                    _KH,
                    _YWY,
                    _PinMing,
                    this.EditionNumber);
                // The remark line is added only when non-empty. Its CRLF pairs become the same
                // literal backslash-n, while a lone LF is left as it is.
                if (!string.IsNullOrEmpty(_Remark)) ret += @"\n" + _Remark.Replace("\r\n", @"\n");
                return ret;
            }
        }

        /// <summary>
        /// 返回邮件内容
        /// </summary>
        /// <returns></returns>
        public override string ToEmailString()
        {
            if (!this.Validation()) return "";
            else
            {
                string ret = "{0}";
                // Regular strings here, so \r\n is a real CRLF line break for the email body,
                // unlike the literal escapes in ToWXString.
                ret += "\r\n单  号：{1}";
                ret += "\r\n客  户：{2}";
                ret += "\r\n业务员：{3}";
                ret += "\r\n货  品：{4}[{5}]";
                ret = string.Format(ret,
                    _Des,
                    _OrderCode,
                    _KH,
                    _YWY,
                    _PinMing,
                    this.EditionNumber);
                // The remark goes on its own line with its line breaks untouched, and only when
                // non-empty.
                if (!string.IsNullOrEmpty(_Remark)) ret += "\r\n" + _Remark;
                return ret;
            }
        }

        /// <summary>
        /// 解析短信
        /// </summary>
        /// <param name="smsContent"></param>
        public override void ResolveContent(string smsContent)
        {
            // 短信格式：描述：品名[版号](单号；客户；业务员)：备注
            string NormalContent = smsContent.Replace("；", ";").Replace("：", ":").Trim();
            // 描述
            this._Des = NormalContent.Split(':')[0];
            // 去掉描述
            NormalContent = NormalContent.Substring(NormalContent.IndexOf(":") + 1);
            // Example after normalising, with 新单 as description: 新单:产品A[B12](D001;客户X;Y1):加急
            // leaves 产品A[B12](D001;客户X;Y1):加急 at this point. PinMingBH becomes 产品A[B12], and the
            // +1 keeps the closing bracket.
            string PinMingBH = NormalContent.Substring(0, NormalContent.IndexOf("](") + 1);
            // Skips the two characters ] and (, leaving D001;客户X;Y1):加急.
            NormalContent = NormalContent.Substring(NormalContent.IndexOf("](") + 2).Trim();
            // ConnectStr is the text before the first ), here D001;客户X;Y1. Without a ), IndexOf
            // gives -1 and Substring throws ArgumentOutOfRangeException.
            string ConnectStr = NormalContent.Substring(0, NormalContent.IndexOf(")"));
            // What follows the ) is the remark part with its leading colon, here :加急.
            NormalContent = NormalContent.Substring(NormalContent.IndexOf(")") + 1).Trim();

            // Splitting at the last [ lets a name contain brackets: A[x]B[12] gives name A[x]B and
            // edition 12].
            this._PinMing = PinMingBH.Substring(0, PinMingBH.LastIndexOf("[")).Trim();
            this.EditionNumber = PinMingBH.Substring(PinMingBH.LastIndexOf("[") + 1).Trim();
            // Drops the trailing ] kept by the +1 above, so B12] becomes B12.
            this.EditionNumber = this.EditionNumber.Substring(0, this.EditionNumber.Length - 1);

            // The parts must come in the order order number, customer, salesperson. Fewer than
            // three ;-separated parts make index 2 throw IndexOutOfRangeException, and extra parts
            // are ignored.
            this._OrderCode = ConnectStr.Split(';')[0].Trim();
            this._KH = ConnectStr.Split(';')[1].Trim();
            this._YWY = ConnectStr.Split(';')[2].Trim();
            // Substring(1) drops the first character, which is the separator colon in well-formed
            // text, so :加急 gives 加急. A lone colon or nothing leaves Remark at its current value.
            if (NormalContent.Length > 1) this._Remark = NormalContent.Substring(1).Trim();
        }

        /// <summary>
        /// 返回微信模板消息Json
        /// </summary>
        /// <returns></returns>
        public override string ToWXTemplateJson(string touser, string templateid)
        {
            // Validation throws on a missing field, so a partial order never yields a half-filled
            // payload.
            if (!this.Validation()) return "";
            else
            {
                StringBuilder builder = new StringBuilder();
                // The JSON is hand-built. Field values are JSON-escaped, and CRLF in the remark is
                // rewritten as \n. The "remark" block is always present for this
                // type, even when empty.
                builder.Append("{");
                // Top-level keys are touser, template_id, an empty url and topcolor, followed by
                // the data object with one value and color pair per template slot.
                builder.Append("\"touser\":\"" + touser + "\",");
                builder.Append("\"template_id\":\""+ templateid + "\",");
                builder.Append("\"url\":\"\",");
                builder.Append("\"topcolor\":\"#FF0000\",");
                builder.Append("\"data\":{");
                builder.Append("\"first\":{");
                // Slot mapping: first is Description, keyword1 OrderCode, keyword2 Customer,
                // keyword3 Salesperson, keyword4 the combined goods text, and remark the remark.
                // Every slot uses the same color.
                builder.Append("\"value\":\"" + ToJsonValue(_Des) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword1\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_OrderCode) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword2\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_KH) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword3\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_YWY) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword4\":{");
                // keyword4 joins name and edition before escaping, so 产品A and B12 give 产品A[B12].
                builder.Append("\"value\":\"" + ToJsonValue(string.Format("{0}[{1}]", _PinMing, this.EditionNumber)) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"remark\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_Remark.Replace("\r\n", "\n")) + "\",");
                builder.Append("\"color\":\"#173177\"");
                // Closes the remark slot with no trailing comma because it is the last data
                // member; the next two braces close data and then the outer object.
                builder.Append("}");
                builder.Append("}");
                builder.Append("}");
                return builder.ToString();
            }
        }
    }

    /// <summary>
    /// 审稿（样本）
    /// </summary>
    public class DocumentApprovalSms : SMS
    {
        /// <summary>
        /// 业务类型/审批类型
        /// 通用
        /// </summary>
        private string _YWLX = "单据审批";

        /// <summary>
        /// 日志描述
        /// 根据实际情况可进行
        /// </summary>
        private string _Des = "";

        /// <summary>
        /// 发起人
        /// </summary>
        private string _Creator = "";

        /// <summary>
        /// 发起时间
        /// </summary>
        private string _CreateDate = "";

        /// <summary>
        /// 备注
        /// </summary>
        private string _Remark = "";

        /// <summary>
        /// 构造方法
        /// </summary>
        public DocumentApprovalSms()
        {
            // Document approvals use point code 0002. Unlike orders, their BusinessType is
            // overwritten by ResolveContent when built from text.
            this.PointCode = "0002";
        }

        /// <summary>
        /// 带短信内容的构造函数
        /// </summary>
        /// <param name="smsContent"></param>
        public DocumentApprovalSms(string smsContent) : base(smsContent)
        {
            this.PointCode = "0002";
        }

        #region 属性

        /// <summary>
        /// 业务类型
        /// </summary>
        public override string BusinessType
        {
            get { return _YWLX; }
            set { _YWLX = value; }
        }

        /// <summary>
        /// 日志描述
        /// </summary>
        public override string Description
        {
            get { return this._Des; }
            set { this._Des = value; }
        }

        /// <summary>
        /// 发起人
        /// </summary>
        public string Creator
        {
            get { return _Creator; }
            set { _Creator = value; }
        }

        /// <summary>
        /// 发起时间
        /// </summary>
        public string CreateDate
        {
            get { return _CreateDate; }
            set { _CreateDate = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        #endregion

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        protected override bool Validation()
        {
            // Checks Creator, CreateDate, Description, BusinessType and then Remark, and throws on
            // the first empty one. Only this type requires the remark, so every renderer below can
            // count on it being non-empty.
            if (string.IsNullOrEmpty(_Creator)) throw new Exception("单号(DocumentApprovalSms.Creator)不能为空");
            else if (string.IsNullOrEmpty(_CreateDate)) throw new Exception(" 品名(DocumentApprovalSms.CreateDate)不能为空");
            else if (string.IsNullOrEmpty(_Des)) throw new Exception("描述(DocumentApprovalSms.Description)不能为空");
            else if (string.IsNullOrEmpty(_YWLX)) throw new Exception("业务类型(DocumentApprovalSms.BusinessType)不能为空");
            else if (string.IsNullOrEmpty(_Remark)) throw new Exception("业务类型(DocumentApprovalSms.Remark)不能为空");
            return true;
        }

        /// <summary>
        /// 占位符上限70个字
        /// </summary>
        /// <returns></returns>
        protected override string ToSmsString()
        {
            if (!this.Validation()) return "";
            else
            {
                // Builds the layout ResolveContent reads back:
                // description：type;发起人:[creator];date;(remark). For 请审批, 单据审批, U1, T1 and R1 the
                // text is 请审批：单据审批;发起人:[U1];T1;(R1).
                string strFormat = "{0}：{1};发起人:[{2}];{3};({4})";
                return string.Format(strFormat
                    ,_Des
                    ,_YWLX
                    ,_Creator
                    ,_CreateDate
                    ,_Remark);
            }
        }

        /// <summary>
        /// 返回阿里云短信服务平台模板字符串
        /// </summary>
        /// <returns></returns>
        public override string ToALiYunSMSString()
        {
            // Approval messages have no Aliyun template parameters; the result is always empty.
            return "";
        }

        /// <summary>
        /// 返回微信内容
        /// </summary>
        /// <returns></returns>
        public override string ToWXString()
        {
            if (!this.Validation()) return "";
            else
            {
                string ret = "{0}";
                // Literal backslash-n separators, as in the other ToWXString texts. Placeholders
                // {0} to {3} take Description, BusinessType, Creator and CreateDate.
                ret += @"\n业务类型：{1}";
                ret += @"\n发 起 人：{2}";
                ret += @"\n发起时间：{3}";
                ret = string.Format(ret
                    , _Des
                    , _YWLX
                    , _Creator
                    , _CreateDate);
                // Validation has already required a non-empty remark, so this line is always
                // appended, with CRLF turned into the literal escape.
                if (!string.IsNullOrEmpty(_Remark)) ret += @"\n" + _Remark.Replace("\r\n", @"\n");
                return ret;
            }
        }

        /// <summary>
        /// 返回邮件内容
        /// </summary>
        /// <returns></returns>
        public override string ToEmailString()
        {
            if (!this.Validation()) return "";
            else
            {
                string ret = "{0}";
                // Real CRLF breaks here because this text is an email body.
                ret += "\r\n业务类型：{1}";
                ret += "\r\n发 起 人：{2}";
                ret += "\r\n发起时间：{3}";
                 ret = string.Format(ret
                    , _Des
                    , _YWLX
                    , _Creator
                    , _CreateDate
                    , _Remark);
                // Always appended, because Validation requires a non-empty remark; the remark's
                // own line breaks are kept.
                if (!string.IsNullOrEmpty(_Remark)) ret += "\r\n" + _Remark;
                return ret;
            }
        }

        /// <summary>
        /// 解析短信  
        /// </summary>
        /// <param name="smsContent"></param>
        public override void ResolveContent(string smsContent)
        {
            // Full-width ； and ： become ASCII, so text from ToSmsString, which mixes ： and :,
            // parses the same way. The trace below uses 请审批：单据审批;发起人:[U1];T1;(R1).
            string NormalContent = smsContent.Replace("；", ";").Replace("：", ":").Trim();
            // Description is everything before the first colon, here 请审批. A description that holds
            // a colon is cut there.
            this._Des = NormalContent.Split(':')[0];
            // Leaves 单据审批;发起人:[U1];T1;(R1).
            NormalContent = NormalContent.Substring(NormalContent.IndexOf(":")+1);
            // BusinessType is the text up to the first ;, here 单据审批.
            this._YWLX = NormalContent.Split(';')[0];
            // Jumps past the colon of 发起人:, not past a ;, so the label is dropped and [U1];T1;(R1)
            // is left.
            NormalContent = NormalContent.Substring(NormalContent.IndexOf(":")+1);
            // Trim strips brackets from both ends, giving U1.
            this._Creator = NormalContent.Split(';')[0].Trim('[', ']');
            // Leaves T1;(R1).
            NormalContent = NormalContent.Substring(NormalContent.IndexOf(";")+1);
            // CreateDate is T1, kept as text with no trimming or date parsing.
            this._CreateDate = NormalContent.Split(';')[0];
            // The +2 skips both the ; and the opening (, leaving R1).
            NormalContent = NormalContent.Substring(NormalContent.IndexOf(";")+2);
            // Drops the final character, the closing ), so Remark is R1. An empty rest makes
            // Substring throw, because its length minus one is -1.
            this._Remark = NormalContent.Substring(0, NormalContent.Length - 1);
        }

        /// <summary>
        /// 返回微信模板消息Json
        /// </summary>
        /// <returns></returns>
        public override string ToWXTemplateJson(string touser, string templateid)
        {
            if (!this.Validation()) return "";
            else
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("{");
                builder.Append("\"touser\":\"" + touser + "\",");
                builder.Append("\"template_id\":\""+ templateid+"\",");
                builder.Append("\"url\":\"\",");
                builder.Append("\"topcolor\":\"#FF0000\",");
                // Slots: first is Description, keyword1 BusinessType, keyword2 Creator, keyword3
                // CreateDate, then remark. This type has no keyword4.
                builder.Append("\"data\":{");
                builder.Append("\"first\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_Des) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword1\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_YWLX) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword2\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_Creator) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword3\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_CreateDate) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                // The remark slot is always written and, after Validation, never holds an empty
                // value.
                builder.Append("\"remark\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_Remark.Replace("\r\n", "\n")) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("}");
                builder.Append("}");
                builder.Append("}");
                return builder.ToString();
            }
        }
    }

    /// <summary>
    /// 审稿结果
    /// </summary>
    public class ReviewSms : SMS
    {
        /// <summary>
        /// 业务类型/审批类型
        /// 通用
        /// </summary>
        private string _YWLX = "审稿";

        /// <summary>
        /// 日志描述
        /// 根据实际情况可进行
        /// </summary>
        private string _Des = "";

        /// <summary>
        /// 版号（品名）
        /// </summary>
        private string _PinMing = "";

        /// <summary>
        /// 客户
        /// </summary>
        private string _KH = "";

        /// <summary>
        /// 业务员
        /// </summary>
        private string _YWY = "";

        /// <summary>
        /// 审稿结果
        /// </summary>
        private string _Result = "";

        /// <summary>
        /// 备注
        /// </summary>
        private string _Remark = "";

        /// <summary>
        /// 构造方法
        /// </summary>
        public ReviewSms()
        {
            // Review results use point code 0003; the string constructor sets the same value after
            // parsing.
            this.PointCode = "0003";
        }

        /// <summary>
        /// 带短信内容的构造函数
        /// </summary>
        /// <param name="smsContent"></param>
        public ReviewSms(string smsContent)
            : base(smsContent)
        {
            this.PointCode = "0003";
        }

        #region 属性

        /// <summary>
        /// 业务类型
        /// </summary>
        public override string BusinessType
        {
            get { return _YWLX; }
            set { _YWLX = value; }
        }

        /// <summary>
        /// 日志描述
        /// </summary>
        public override string Description
        {
            get { return this._Des; }
            set { this._Des = value; }
        }

        /// <summary>
        /// 品名
        /// </summary>
        public string PinMing
        {
            get { return _PinMing; }
            set { _PinMing = value; }
        }

        /// <summary>
        /// 客户
        /// </summary>
        public string Customer
        {
            get { return _KH; }
            set { _KH = value; }
        }

        /// <summary>
        /// 业务员
        /// </summary>
        public string Salesperson
        {
            get { return _YWY; }
            set { _YWY = value; }
        }

        /// <summary>
        /// 审稿结果
        /// </summary>
        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        #endregion

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        protected override bool Validation()
        {
             // Order of checks: EditionNumber, PinMing, Customer, Salesperson, Description,
             // BusinessType, Result. The first empty one throws, and Remark is optional.
             if (string.IsNullOrEmpty(this.EditionNumber)) throw new Exception("版号(ReviewSms.EditionNumber)不能为空");
            else if (string.IsNullOrEmpty(_PinMing)) throw new Exception("品名(ReviewSms.PinMing)不能为空");
            else if (string.IsNullOrEmpty(_KH)) throw new Exception("客户(ReviewSms.Customer)不能为空");
            else if (string.IsNullOrEmpty(_YWY)) throw new Exception("业务员(ReviewSms.Salesperson)不能为空");
            else if (string.IsNullOrEmpty(_Des)) throw new Exception("描述(ReviewSms.Description)不能为空");
            else if (string.IsNullOrEmpty(_YWLX)) throw new Exception("业务类型(ReviewSms.BusinessType)不能为空");
            else if (string.IsNullOrEmpty(_Result)) throw new Exception("状态(ReviewSms.Result)不能为空");
            return true;
        }

        /// <summary>
        /// 占位符上限70个字
        /// </summary>
        /// <returns></returns>
        protected override string ToSmsString()
        {
            if (!this.Validation()) return "";
            else
            {
                // Layout read back by ResolveContent:
                // name[edition](customer;salesperson)：description;type;result;remark. With no
                // remark the text ends in a bare ;, which ResolveContent reads as an empty remark.
                string strFormat = "{0}[{1}]({2};{3})：{4};{5};{6};{7}";
                return string.Format(strFormat, _PinMing, this.EditionNumber, _KH, _YWY, _Des, _YWLX,_Result, _Remark);
            }
        }

        /// <summary>
        /// 返回阿里云短信服务平台模板字符串
        /// </summary>
        /// <returns></returns>
        public override string ToALiYunSMSString()
        {
            // Review messages have no Aliyun template parameters; the result is always empty.
            return "";
        }

        /// <summary>
        /// 返回微信内容
        /// </summary>
        /// <returns></returns>
        public override string ToWXString()
        {
            if (!this.Validation()) return "";
            else
            {
                string ret = "{0}";
                // Placeholders {0} to {6} take Description, BusinessType, Customer, Salesperson,
                // PinMing, EditionNumber and Result. Separators are literal backslash-n, as in the
                // other ToWXString texts.
                ret += @"\n业务类型：{1}";
                ret += @"\n客    户：{2}";
                ret += @"\n业 务 员：{3}";
                ret += @"\n货    品：{4}[{5}]";
                ret += @"\n状    态：{6}";
                ret = string.Format(ret,
                    _Des,
                    _YWLX,
                    _KH,
                    _YWY,
                    _PinMing,
                    this.EditionNumber,
                    _Result);
                // The remark line is added only when non-empty, with CRLF turned into the literal
                // escape.
                if (!string.IsNullOrEmpty(_Remark)) ret += @"\n" + _Remark.Replace("\r\n", @"\n");
                return ret;
            }
        }

        /// <summary>
        /// 返回邮件内容
        /// </summary>
        /// <returns></returns>
        public override string ToEmailString()
        {
            if (!this.Validation()) return "";
            else
            {
                string ret = "{0}";
                // Real CRLF lines for the email body, with the same fields and order as
                // ToWXString.
                ret += "\r\n业务类型：{1}";
                ret += "\r\n客    户：{2}";
                ret += "\r\n业 务 员：{3}";
                ret += "\r\n货    品：{4}[{5}]";
                ret += "\r\n状    态：{6}";
                ret = string.Format(ret,
                    _Des,
                    _YWLX,
                    _KH,
                    _YWY,
                    _PinMing,
                    this.EditionNumber,
                    _Result);
                // The remark is added raw on its own line, only when present.
                if (!string.IsNullOrEmpty(_Remark)) ret += "\r\n" + _Remark;
                return ret;
            }
        }

        /// <summary>
        /// 解析短信
        /// </summary>
        /// <param name="smsContent"></param>
        public override void ResolveContent(string smsContent)
        {
            // Unlike OrderSubmitSms, the description comes after the customer block instead of at
            // the start of the text.
            string NormalContent = smsContent.Replace("；", ";").Replace("：", ":").Replace("）:", "):").Trim();
            // A full-width "）" before the colon is made ASCII above, so "):" also finds a
            // customer block closed by "）". Full-width brackets inside the prefix are converted
            // afterward. Example: "品名A[B12](客户X;Y1):通过;审稿;合格;备注" gives
            // PinMingBH "品名A[B12](客户X;Y1)".
            string PinMingBH = NormalContent.Substring(0, NormalContent.IndexOf("):") + 1).Replace("（", "(").Replace("）", ")");
            // The +2 skips the ) and the colon, leaving 通过;审稿;合格;备注 for the example above.
            NormalContent = NormalContent.Substring(NormalContent.IndexOf("):") + 2);
            // ClientInfo is everything after ](, here 客户X;Y1) with the closing bracket still
            // attached.
            string ClientInfo = PinMingBH.Substring(PinMingBH.IndexOf("](") + 2);
            // Keeps the edition's closing ], giving 品名A[B12].
            PinMingBH = PinMingBH.Substring(0, PinMingBH.IndexOf("](") + 1);
            // The name is the text before the last [, here 品名A. Without a [, LastIndexOf gives -1
            // and Substring throws.
            this._PinMing = PinMingBH.Substring(0, PinMingBH.LastIndexOf("[")).Trim();
            this.EditionNumber = PinMingBH.Substring(PinMingBH.LastIndexOf("[") + 1).Trim();
            // Drops the trailing ], giving B12.
            this.EditionNumber = EditionNumber.Substring(0, EditionNumber.Length - 1);
            // Drops the closing ), giving 客户X;Y1.
            ClientInfo = ClientInfo.Substring(0, ClientInfo.Length - 1);
            this._KH = ClientInfo.Split(';')[0].Trim();
            // Needs at least two ;-separated parts, otherwise IndexOutOfRangeException; a third
            // part is ignored.
            this._YWY = ClientInfo.Split(';')[1].Trim();
            // The rest is read in order description, business type, result, here 通过, 审稿 and 合格.
            this._Des = NormalContent.Split(';')[0].Trim();
            // Each step cuts after the next ;. When none is left, IndexOf gives -1 and the +1
            // keeps the whole string, so a text holding only 通过 gives 通过 for type and result as
            // well.
            NormalContent = NormalContent.Substring(NormalContent.IndexOf(";") + 1);
            this._YWLX = NormalContent.Split(';')[0].Trim();
            NormalContent = NormalContent.Substring(NormalContent.IndexOf(";") + 1);
            this._Result = NormalContent.Split(';')[0].Trim();
            // When a remark follows, this keeps the text from the ; onward, here ;备注. Trim runs
            // after the cut.
            if (NormalContent.Contains(";")) NormalContent = NormalContent.Substring(NormalContent.IndexOf(";")).Trim();
            // The remark is set only when a ; leads and something follows it: ;备注 gives 备注, while
            // a bare ; or no ; leaves Remark as it was.
            if (NormalContent.StartsWith(";") && NormalContent.Length > 1) this._Remark = NormalContent.Substring(1).Trim();
        }

        /// <summary>
        /// 返回微信模板消息Json
        /// </summary>
        /// <returns></returns>
        public override string ToWXTemplateJson(string touser, string templateid)
        {
            if (!this.Validation()) return "";
            else
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("{");
                builder.Append("\"touser\":\"" + touser + "\",");
                builder.Append("\"template_id\":\""+templateid+"\",");
                builder.Append("\"url\":\"\",");
                builder.Append("\"topcolor\":\"#FF0000\",");
                builder.Append("\"data\":{");
                builder.Append("\"first\":{");
                // Slots: first is Description, keyword1 BusinessType, keyword2 Customer, keyword3
                // Salesperson, keyword4 name[edition], keyword5 Result.
                builder.Append("\"value\":\"" + ToJsonValue(_Des) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword1\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_YWLX) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword2\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_KH) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword3\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_YWY) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword4\":{");
                builder.Append("\"value\":\"" + ToJsonValue(string.Format("{0}[{1}]", _PinMing, this.EditionNumber)) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword5\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_Result) + "\",");
                builder.Append("\"color\":\"#173177\"");
                // No trailing comma after keyword5; the optional remark block brings its own
                // leading comma, so data is valid JSON with or without it.
                builder.Append("}");
                // Unlike OrderSubmitSms, an empty remark leaves out the remark slot entirely.
                if (_Remark != "")
                {
                    builder.Append(",\"remark\":{");
                    builder.Append("\"value\":\"" + ToJsonValue(_Remark.Replace("\r\n", "\n")) + "\",");
                    builder.Append("\"color\":\"#173177\"");
                    builder.Append("}");
                }
                // Closes the data object and then the outer object.
                builder.Append("}");
                builder.Append("}");
                return builder.ToString();
            }
        }
    }

    /// <summary>
    /// 合同审批结果
    /// </summary>
    public class ContractApprovalSms : SMS
    {
        /// <summary>
        /// 业务类型/审批类型
        /// 通用
        /// </summary>
        private string _YWLX = "合同审批";

        /// <summary>
        /// 日志描述
        /// 根据实际情况可进行
        /// </summary>
        private string _Des = "";

        /// <summary>
        /// 版号（品名）
        /// </summary>
        private string _PinMing = "";

        /// <summary>
        /// 客户
        /// </summary>
        private string _KH = "";

        /// <summary>
        /// 业务员
        /// </summary>
        private string _YWY = "";

        /// <summary>
        /// 审稿结果
        /// </summary>
        private string _Result = "";

        /// <summary>
        /// 备注
        /// </summary>
        private string _Remark = "";

        /// <summary>
        /// 构造方法
        /// </summary>
        public ContractApprovalSms()
        {
            // Contract approvals use point code 0005; the string constructor sets the same value
            // after parsing.
            this.PointCode = "0005";
        }

        /// <summary>
        /// 带短信内容的构造函数
        /// </summary>
        /// <param name="smsContent"></param>
        public ContractApprovalSms(string smsContent)
            : base(smsContent)
        {
            this.PointCode = "0005";
        }

        #region 属性

        /// <summary>
        /// 业务类型
        /// </summary>
        public override string BusinessType
        {
            get { return _YWLX; }
            set { _YWLX = value; }
        }

        /// <summary>
        /// 日志描述
        /// </summary>
        public override string Description
        {
            get { return this._Des; }
            set { this._Des = value; }
        }

        /// <summary>
        /// 品名
        /// </summary>
        public string PinMing
        {
            get { return _PinMing; }
            set { _PinMing = value; }
        }

        /// <summary>
        /// 客户
        /// </summary>
        public string Customer
        {
            get { return _KH; }
            set { _KH = value; }
        }

        /// <summary>
        /// 业务员
        /// </summary>
        public string Salesperson
        {
            get { return _YWY; }
            set { _YWY = value; }
        }

        /// <summary>
        /// 审稿结果
        /// </summary>
        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        #endregion

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        protected override bool Validation()
        {
            // Same required fields and order as ReviewSms. SerialNumber and Remark are not
            // checked, so either may be empty.
            if (string.IsNullOrEmpty(this.EditionNumber)) throw new Exception("版号(ContractApprovalSms.EditionNumber)不能为空");
            else if (string.IsNullOrEmpty(_PinMing)) throw new Exception("品名(ContractApprovalSms.PinMing)不能为空");
            else if (string.IsNullOrEmpty(_KH)) throw new Exception("客户(ContractApprovalSms.Customer)不能为空");
            else if (string.IsNullOrEmpty(_YWY)) throw new Exception("业务员(ContractApprovalSms.Salesperson)不能为空");
            else if (string.IsNullOrEmpty(_Des)) throw new Exception("描述(ContractApprovalSms.Description)不能为空");
            else if (string.IsNullOrEmpty(_YWLX)) throw new Exception("业务类型(ContractApprovalSms.BusinessType)不能为空");
            else if (string.IsNullOrEmpty(_Result)) throw new Exception("状态(ContractApprovalSms.Result)不能为空");
            return true;
        }

        /// <summary>
        /// 占位符上限70个字
        /// </summary>
        /// <returns></returns>
        protected override string ToSmsString()
        {
            if (!this.Validation()) return "";
            else
            {
                // {8} is SerialNumber, placed after the edition inside the brackets. 合同A, B12 and
                // S3 give 合同A[B12,S3](客户X;Y1)：..., the layout ResolveContent reads back.
                string strFormat = "{0}[{1},{8}]({2};{3})：{4};{5};{6};{7}";
                return string.Format(strFormat, _PinMing, this.EditionNumber, _KH, _YWY, _Des, _YWLX, _Result, _Remark, this.SerialNumber);
            }
        }

        /// <summary>
        /// 返回阿里云短信服务平台模板字符串
        /// </summary>
        /// <returns></returns>
        public override string ToALiYunSMSString()
        {
            return "";
        }

        /// <summary>
        /// 返回微信内容
        /// </summary>
        /// <returns></returns>
        public override string ToWXString()
        {
            if (!this.Validation()) return "";
            else
            {
                string ret = "{0}";
                ret += @"\n业务类型：{1}";
                ret += @"\n客    户：{2}";
                ret += @"\n业 务 员：{3}";
                // The goods line shows name[edition,serial]. {7} is SerialNumber, passed after
                // Result in the argument list.
                ret += @"\n货    品：{4}[{5},{7}]";
                ret += @"\n状    态：{6}";
                ret = string.Format(ret,
                    _Des,
                    _YWLX,
                    _KH,
                    _YWY,
                    _PinMing,
                    this.EditionNumber,
                    _Result,
                    this.SerialNumber);
                // A CRLF inside the remark becomes the same literal \n escape.
                if (!string.IsNullOrEmpty(_Remark)) ret += @"\n" + _Remark.Replace("\r\n", @"\n");
                return ret;
            }
        }

        /// <summary>
        /// 返回邮件内容
        /// </summary>
        /// <returns></returns>
        public override string ToEmailString()
        {
            if (!this.Validation()) return "";
            else
            {
                string ret = "{0}";
                ret += "\r\n业务类型：{1}";
                ret += "\r\n客    户：{2}";
                ret += "\r\n业 务 员：{3}";
                // Same name[edition,serial] goods line as ToWXString, with real CRLF breaks.
                ret += "\r\n货    品：{4}[{5},{7}]";
                ret += "\r\n状    态：{6}";
                ret = string.Format(ret,
                    _Des,
                    _YWLX,
                    _KH,
                    _YWY,
                    _PinMing,
                    this.EditionNumber,
                    _Result,
                    this.SerialNumber);
                if (!string.IsNullOrEmpty(_Remark)) ret += "\r\n" + _Remark;
                return ret;
            }
        }

        /// <summary>
        /// 解析短信
        /// </summary>
        /// <param name="smsContent"></param>
        public override void ResolveContent(string smsContent)
        {
            // Same steps as ReviewSms.ResolveContent, plus splitting a serial out of the bracket.
            // Trace: 合同A[B12,S3](客户X;Y1):已批;合同审批;通过 gives name 合同A, edition B12, serial S3,
            // customer 客户X, salesperson Y1, description 已批, type 合同审批 and result 通过.
            string NormalContent = smsContent.Replace("；", ";").Replace("：", ":").Replace("）:", "):").Trim();
            string PinMingBH = NormalContent.Substring(0, NormalContent.IndexOf("):") + 1).Replace("（", "(").Replace("）", ")");
            NormalContent = NormalContent.Substring(NormalContent.IndexOf("):") + 2);
            string ClientInfo = PinMingBH.Substring(PinMingBH.IndexOf("](") + 2);
            PinMingBH = PinMingBH.Substring(0, PinMingBH.IndexOf("](") + 1);
            this._PinMing = PinMingBH.Substring(0, PinMingBH.LastIndexOf("[")).Trim();
            this.EditionNumber = PinMingBH.Substring(PinMingBH.LastIndexOf("[") + 1).Trim();
            // At this point EditionNumber still holds the whole bracket content without its ],
            // here B12,S3.
            this.EditionNumber = EditionNumber.Substring(0, EditionNumber.Length - 1);
            // The serial number is the part after the first ",", here "S3". With no comma, the
            // serial is empty.
            this.SerialNumber = EditionNumber.Contains(",") ? EditionNumber.Substring(EditionNumber.IndexOf(",") + 1).Trim() : "";
            // Keeps the part before the first comma, B12. With two commas, as in B12,S3,X, the
            // serial keeps S3,X. A bracket with no comma is left whole.
            this.EditionNumber = EditionNumber.Split(',')[0];
            ClientInfo = ClientInfo.Substring(0, ClientInfo.Length - 1);
            this._KH = ClientInfo.Split(';')[0].Trim();
            // Needs at least two ;-separated parts in the customer block, otherwise
            // IndexOutOfRangeException.
            this._YWY = ClientInfo.Split(';')[1].Trim();
            this._Des = NormalContent.Split(';')[0].Trim();
            NormalContent = NormalContent.Substring(NormalContent.IndexOf(";") + 1);
            this._YWLX = NormalContent.Split(';')[0].Trim();
            NormalContent = NormalContent.Substring(NormalContent.IndexOf(";") + 1);
            this._Result = NormalContent.Split(';')[0].Trim();
            // The remark rules match ReviewSms: a trailing ; with nothing after it leaves Remark
            // empty.
            if (NormalContent.Contains(";")) NormalContent = NormalContent.Substring(NormalContent.IndexOf(";")).Trim();
            if (NormalContent.StartsWith(";") && NormalContent.Length > 1) this._Remark = NormalContent.Substring(1).Trim();
        }

        /// <summary>
        /// 返回微信模板消息Json
        /// </summary>
        /// <returns></returns>
        public override string ToWXTemplateJson(string touser, string templateid)
        {
            if (!this.Validation()) return "";
            else
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("{");
                builder.Append("\"touser\":\"" + touser + "\",");
                builder.Append("\"template_id\":\""+ templateid+"\",");
                builder.Append("\"url\":\"\",");
                builder.Append("\"topcolor\":\"#FF0000\",");
                builder.Append("\"data\":{");
                builder.Append("\"first\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_Des) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword1\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_YWLX) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword2\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_KH) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword3\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_YWY) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword4\":{");
                // keyword4 carries name[edition,serial]; an empty serial renders as 合同A[B12,].
                builder.Append("\"value\":\"" + ToJsonValue(string.Format("{0}[{1},{2}]", _PinMing, this.EditionNumber ,this.SerialNumber)) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("},");
                builder.Append("\"keyword5\":{");
                builder.Append("\"value\":\"" + ToJsonValue(_Result) + "\",");
                builder.Append("\"color\":\"#173177\"");
                builder.Append("}");
                // The remark slot is written only when non-empty, and its leading comma keeps the
                // JSON valid either way.
                if (_Remark != "")
                {
                    builder.Append(",\"remark\":{");
                    builder.Append("\"value\":\"" + ToJsonValue(_Remark.Replace("\r\n","\n")) + "\",");
                    builder.Append("\"color\":\"#173177\"");
                    builder.Append("}");
                }
                builder.Append("}");
                builder.Append("}");
                return builder.ToString();
            }
        }
    }
}
