/*
 * Checks every message type from the outside. Each theory builds a message from its sample text in
 * Samples, or from an edited copy. It then asserts on one output: the stored database row, the
 * parsed properties, the cloud SMS parameters, the WeChat text, the e-mail text or the WeChat
 * template JSON. Save tests give each message a fresh GUID sender, so the rows read back belong to
 * that call alone; this needs the database named by MES_CONNECTION_STRING or the local default.
 * Validation tests start from empty messages and expect Save and the renders to throw with the
 * field's label.
 */
using System;
using System.Linq;
using System.Text.Json;
using Xunit;
using WELROLOR.MES.BLL.SMS;

namespace WELROLOR.MES.BLL.SMS.Tests
{
    /// <summary>
    /// One test for each thing a message does (save, parse, the four renders, validation), over every message type
    /// </summary>
    public class MessageTests
    {
        /// <summary>
        /// Each row gives the type and the expected Point, Content, BanHao and XuHao columns. A
        /// null content means the stored content is the sample text unchanged. OrderSubmitSms
        /// stores a JSON object of its fields instead, and VerificationCodeSms stores empty
        /// content. Types whose sample has no brackets store an empty edition.
        /// </summary>
        [Theory]
        [InlineData("VerificationCodeSms", "0000", "", "", "")]
        [InlineData("OrderSubmitSms", "0001", "{\"Pinming\":\"品名A\",\"Banhao\":\"B12\",\"Danhao\":\"D001\",\"Kehu\":\"客户X\",\"YWY\":\"Y1\",\"BZ\":\"加急\"}", "B12", "")]
        [InlineData("DocumentApprovalSms", "0002", null, "", "")]
        [InlineData("ReviewSms", "0003", null, "B12", "")]
        [InlineData("ContractApprovalSms", "0005", null, "B12", "S3")]
        [InlineData("ProcessNoticeSms", "0006", null, "B12", "")]
        [InlineData("InternalReturnSms", "0008", null, "B12", "3")]
        [InlineData("ExternalReturnSms", "0009", null, "B12", "3")]
        [InlineData("ProductionHaltSms", "0010", null, "B12", "3")]
        [InlineData("ProductionOrderSms", "0011", null, "B12", "3")]
        [InlineData("TaskStatusReminderSms", "0012", null, "", "")]
        [InlineData("MaterialIssueSms", "0013", null, "B12", "")]
        [InlineData("FinishedGoodsStockInSms", "0014", null, "B12", "3")]
        [InlineData("HaltStockInSms", "0015", null, "B12", "3")]
        [InlineData("ShipmentSms", "0016", null, "A1", "3")]
        [InlineData("TaskStatusMonitorSms", "0022", null, "", "")]
        [InlineData("RepairReportSms", "0023", null, "", "")]
        public void Save_StoresOneRowThroughTheProcedure(string type, string point, string content, string edition, string serial)
        {
            // SaveAndRead assigns a new GUID sender before saving. Only this call's rows come
            // back, even if the table still holds rows from earlier runs.
            var rows = Samples.SaveAndRead(Samples.Parse(type));

            // Assert.Single checks that Save wrote exactly one row, then returns that row.
            var row = Assert.Single(rows);
            // The order follows the columns Rows selects. For ContractApprovalSms the serial S3
            // comes from the text after the comma in [B12,S3].
            Assert.Equal(new[] { point, content ?? Samples.Text[type], edition, serial }, row);
        }

        [Fact]
        public void Save_OrderSubmitStoresValidJsonWhenAValueHasAQuote()
        {
            // The customer value gets a double quote and a trailing backslash before parsing. Both
            // must survive into the stored OrderSubmitSms JSON as escapes.
            var row = Assert.Single(Samples.SaveAndRead(Samples.Parse("OrderSubmitSms", Samples.Text["OrderSubmitSms"].Replace("客户X", "客户\"X\\"))));

            // JsonDocument.Parse throws on unescaped characters, and reading Kehu back shows that
            // the value round-trips unchanged.
            using (JsonDocument document = JsonDocument.Parse(row[1]))
                Assert.Equal("客户\"X\\", document.RootElement.GetProperty("Kehu").GetString());
        }

        /// <summary>
        /// Each row lists property=value pairs joined by |, which are checked by reflection against
        /// the parsed message. Property names differ by type (Salesperson, Salesman, SalesRep,
        /// CustomerName). An empty value after = means the property must parse to an empty string.
        /// TaskStatusReminderSms keeps the line break that follows its colon at the start of
        /// Remark.
        /// </summary>
        [Theory]
        [InlineData("OrderSubmitSms", "Description=到货|PinMing=品名A|EditionNumber=B12|OrderCode=D001|Customer=客户X|Salesperson=Y1|Remark=加急")]
        [InlineData("DocumentApprovalSms", "Description=请审批|BusinessType=单据审批|Creator=张三|CreateDate=2026-12-01|Remark=请尽快")]
        [InlineData("ReviewSms", "PinMing=品名A|EditionNumber=B12|Customer=客户X|Salesperson=Y1|Description=通过|BusinessType=审稿|Result=合格|Remark=加急")]
        [InlineData("ContractApprovalSms", "PinMing=品名A|EditionNumber=B12|SerialNumber=S3|Customer=客户X|Salesperson=Y1|Description=通过|BusinessType=合同审批|Result=同意|Remark=备注")]
        [InlineData("ProcessNoticeSms", "PinMing=品名A|EditionNumber=B12|Customer=客户X|Salesman=Y1|Description=工艺变更|BusinessType=工艺指示|Result=已下达|Remark=注意")]
        [InlineData("InternalReturnSms", "PinMing=品名A|EditionNumber=B12|SerialNumber=3|Customer=客户X|Salesman=Y1|Description=内部返工|BusinessType=内返|Result=已处理|Remark=复检")]
        [InlineData("ExternalReturnSms", "PinMing=品名A|EditionNumber=B12|SerialNumber=3|Customer=客户X|Salesman=Y1|Description=客户退货|BusinessType=外返|Result=已处理|Remark=复检")]
        [InlineData("ProductionHaltSms", "PinMing=品名A|EditionNumber=B12|SerialNumber=3|Customer=客户X|Salesman=Y1|Description=停机|BusinessType=生产停制|Result=已停制|Remark=待料")]
        [InlineData("ProductionOrderSms", "PinMing=品名A|EditionNumber=B12|SerialNumber=3|Customer=客户X|Salesperson=Y1|Description=开制|BusinessType=生产开制|Result=已开制|Remark=加急")]
        [InlineData("TaskStatusReminderSms", "Description=接口任务|BeginDate=2026-12-01|EndDate=2026-12-02|Remark=\r\n成功10条")]
        [InlineData("MaterialIssueSms", "PinMing=品名A|EditionNumber=B12|Customer=客户X|Salesperson=Y1|Description=已领料|BusinessType=生产领料|Result=完成|Remark=")]
        [InlineData("FinishedGoodsStockInSms", "PinMing=品名A|EditionNumber=B12|SerialNumber=3|Customer=客户X|Salesperson=Y1|Description=已入库|BusinessType=成品入库|Result=完成|Remark=")]
        [InlineData("HaltStockInSms", "PinMing=品名A|EditionNumber=B12|SerialNumber=3|CustomerName=客户X|SalesRep=Y1|Description=已入库|BusinessType=停制入库|Result=完成|Remark=请查收")]
        [InlineData("ShipmentSms", "PinMing=产品P|EditionNumber=A1|SerialNumber=3|CustomerName=客户K|SalesRep=业务员Y|Description=已发货|BusinessType=成品发货|Result=完成|Remark=请查收")]
        [InlineData("TaskStatusMonitorSms", "BusinessType=接口任务状态监控|Description=销售订单未创建|Banhao=B12|Remark=")]
        [InlineData("RepairReportSms", "BusinessType=故障报修|Description=设备停机|cCode=R001|Remark=主轴异响|CreateDate=2026-12-01")]
        public void Parse_ReadsTheTextFormBackIntoTheFields(string type, string fields)
        {
            SMS sms = Samples.Parse(type);

            // Splitting on = gives the name and the value. Nothing after = yields an empty second
            // element, so the comparison is against an empty string. None of these values contains
            // | or =, and the split relies on that.
            foreach (string[] field in fields.Split('|').Select(f => f.Split('=')))
                Assert.Equal(field[1], sms.GetType().GetProperty(field[0]).GetValue(sms));
        }

        /// <summary>
        /// Bracketed types, each paired with the property that holds the customer for that type.
        /// </summary>
        [Theory]
        [InlineData("ReviewSms", "Customer")]
        [InlineData("ContractApprovalSms", "Customer")]
        [InlineData("ProcessNoticeSms", "Customer")]
        [InlineData("InternalReturnSms", "Customer")]
        [InlineData("ExternalReturnSms", "Customer")]
        [InlineData("ProductionHaltSms", "Customer")]
        [InlineData("ProductionOrderSms", "Customer")]
        [InlineData("MaterialIssueSms", "Customer")]
        [InlineData("FinishedGoodsStockInSms", "Customer")]
        [InlineData("HaltStockInSms", "CustomerName")]
        [InlineData("ShipmentSms", "CustomerName")]
        public void Parse_FullWidthBracketsWithoutSerialOrRemark(string type, string customer)
        {
            // Full-width parentheses and semicolons must parse, even with no serial after the
            // edition and no fourth segment for the remark.
            SMS sms = Samples.Parse(type, "品名A[B12]（客户X；Y1）：描述；类型；合格");

            // Assert.Equal against an empty string fails on null, so an absent serial and remark
            // must parse to empty strings.
            foreach (string[] field in ("EditionNumber=B12|SerialNumber=|" + customer + "=客户X|Result=合格|Remark=").Split('|').Select(f => f.Split('=')))
                Assert.Equal(field[1], sms.GetType().GetProperty(field[0]).GetValue(sms));
        }

        /// <summary>
        /// Expected cloud SMS parameter JSON for each type, where an empty string means the type
        /// renders no parameters. VerificationCodeSms yields only its code. RepairReportSms joins
        /// R001 and the remark with a full-width semicolon. Several types share the same four keys.
        /// </summary>
        [Theory]
        [InlineData("VerificationCodeSms", "{\"code\":\"123456\"}")]
        [InlineData("OrderSubmitSms", "")]
        [InlineData("DocumentApprovalSms", "")]
        [InlineData("ReviewSms", "")]
        [InlineData("ContractApprovalSms", "")]
        [InlineData("ProcessNoticeSms", "")]
        [InlineData("InternalReturnSms", "{\"BH\":\"B12\",\"XH\":\"3\",\"KH\":\"客户X\",\"PM\":\"品名A\"}")]
        [InlineData("ExternalReturnSms", "{\"BH\":\"B12\",\"XH\":\"3\",\"KH\":\"客户X\",\"PM\":\"品名A\"}")]
        [InlineData("ProductionHaltSms", "{\"BH\":\"B12\",\"XH\":\"3\",\"KH\":\"客户X\",\"PM\":\"品名A\"}")]
        [InlineData("ProductionOrderSms", "{\"BH\":\"B12\",\"XH\":\"3\",\"KH\":\"客户X\",\"PM\":\"品名A\"}")]
        [InlineData("TaskStatusReminderSms", "{\"QSSJ\":\"2026-12-01\",\"JZSJ\":\"2026-12-02\",\"JKS\":\"成功10条\"}")]
        [InlineData("MaterialIssueSms", "")]
        [InlineData("FinishedGoodsStockInSms", "{\"BH\":\"B12\",\"XH\":\"3\",\"KH\":\"客户X\",\"PM\":\"品名A\"}")]
        [InlineData("HaltStockInSms", "")]
        [InlineData("ShipmentSms", "{\"BH\":\"A1\",\"XH\":\"3\",\"KH\":\"客户K\",\"PM\":\"产品P\"}")]
        [InlineData("TaskStatusMonitorSms", "{\"BH\":\"B12\"}")]
        [InlineData("RepairReportSms", "{\"BXDH\":\"R001；主轴异响\",\"BXSJ\":\"2026-12-01\"}")]
        public void CloudSms_RendersTheTemplateParameters(string type, string expected)
        {
            // The whole string is compared, so key order and the absence of spaces are part of the
            // expected format.
            Assert.Equal(expected, Samples.Parse(type).ToALiYunSMSString());
        }

        /// <summary>
        /// Each row names a value from the sample text and a copy with a quote and a backslash
        /// inserted. For VerificationCodeSms, 34 inside 123456 is replaced, so the six-character
        /// code becomes 12"\56.
        /// </summary>
        [Theory]
        [InlineData("VerificationCodeSms", "34", "\"\\")]
        [InlineData("OrderSubmitSms", "客户X", "客户\"X\\")]
        [InlineData("DocumentApprovalSms", "张三", "张\"三\\")]
        [InlineData("ReviewSms", "客户X", "客户\"X\\")]
        [InlineData("ContractApprovalSms", "客户X", "客户\"X\\")]
        [InlineData("ProcessNoticeSms", "客户X", "客户\"X\\")]
        [InlineData("InternalReturnSms", "客户X", "客户\"X\\")]
        [InlineData("ExternalReturnSms", "客户X", "客户\"X\\")]
        [InlineData("ProductionHaltSms", "客户X", "客户\"X\\")]
        [InlineData("ProductionOrderSms", "客户X", "客户\"X\\")]
        [InlineData("TaskStatusReminderSms", "成功10条", "成功\"10\\条")]
        [InlineData("MaterialIssueSms", "客户X", "客户\"X\\")]
        [InlineData("FinishedGoodsStockInSms", "客户X", "客户\"X\\")]
        [InlineData("HaltStockInSms", "客户X", "客户\"X\\")]
        [InlineData("ShipmentSms", "客户K", "客户\"K\\")]
        [InlineData("TaskStatusMonitorSms", "B12", "B\"1\\2")]
        [InlineData("RepairReportSms", "主轴异响", "主轴\"异\\响")]
        public void Json_EscapesQuotesAndBackslashesInValues(string type, string plain, string quoted)
        {
            // The replacement happens in the text before parsing, so the quote and backslash reach
            // the fields through the parser.
            SMS sms = Samples.Parse(type, Samples.Text[type].Replace(plain, quoted));
            string cloud = sms.ToALiYunSMSString();
            string template = sms.ToWXTemplateJson("openid1", "template1");

            // Each render is checked only when non-empty, because some types render no cloud
            // parameters and VerificationCodeSms renders no template.
            if (cloud != "")
                using (JsonDocument document = JsonDocument.Parse(cloud))
                    Assert.Contains(document.RootElement.EnumerateObject(), p => p.Value.GetString().Contains(quoted));
            // Template values sit under data, then key, then value, one level deeper than in the
            // cloud JSON.
            if (template != "")
                using (JsonDocument document = JsonDocument.Parse(template))
                    Assert.Contains(document.RootElement.GetProperty("data").EnumerateObject(), p => p.Value.GetProperty("value").GetString().Contains(quoted));
            // At least one render must be non-empty; otherwise the test would pass without
            // checking any escaping.
            Assert.NotEqual("", cloud + template);
        }

        /// <summary>
        /// Expected WeChat text for each type. Verbatim strings keep \n as two characters, so line
        /// breaks are expected as escape sequences. The TaskStatusMonitorSms row is a regular
        /// string, so its text is expected to hold real newlines. The product line joins name,
        /// edition and any serial, as in 品名A[B12,3]. Samples with an empty remark end at the status
        /// line.
        /// </summary>
        [Theory]
        [InlineData("VerificationCodeSms", "")]
        [InlineData("OrderSubmitSms", @"到货\n单  号：D001\n客  户：客户X\n业务员：Y1\n货  品：品名A[B12]\n加急")]
        [InlineData("DocumentApprovalSms", @"请审批\n业务类型：单据审批\n发 起 人：张三\n发起时间：2026-12-01\n请尽快")]
        [InlineData("ReviewSms", @"通过\n业务类型：审稿\n客    户：客户X\n业 务 员：Y1\n货    品：品名A[B12]\n状    态：合格\n加急")]
        [InlineData("ContractApprovalSms", @"通过\n业务类型：合同审批\n客    户：客户X\n业 务 员：Y1\n货    品：品名A[B12,S3]\n状    态：同意\n备注")]
        [InlineData("ProcessNoticeSms", @"工艺变更\n业务类型：工艺指示\n客    户：客户X\n业 务 员：Y1\n货    品：品名A[B12]\n状    态：已下达\n注意")]
        [InlineData("InternalReturnSms", @"内部返工\n业务类型：内返\n客    户：客户X\n业 务 员：Y1\n货    品：品名A[B12,3]\n状    态：已处理\n复检")]
        [InlineData("ExternalReturnSms", @"客户退货\n业务类型：外返\n客    户：客户X\n业 务 员：Y1\n货    品：品名A[B12,3]\n状    态：已处理\n复检")]
        [InlineData("ProductionHaltSms", @"停机\n业务类型：生产停制\n客    户：客户X\n业 务 员：Y1\n货    品：品名A[B12,3]\n状    态：已停制\n待料")]
        [InlineData("ProductionOrderSms", @"开制\n业务类型：生产开制\n客    户：客户X\n业 务 员：Y1\n货    品：品名A[B12,3]\n状    态：已开制\n加急")]
        [InlineData("TaskStatusReminderSms", @"接口任务\n起始时间：2026-12-01\n截止时间：2026-12-02\n成功10条")]
        [InlineData("MaterialIssueSms", @"已领料\n业务类型：生产领料\n客    户：客户X\n业 务 员：Y1\n货    品：品名A[B12]\n状    态：完成")]
        [InlineData("FinishedGoodsStockInSms", @"已入库\n业务类型：成品入库\n客    户：客户X\n业 务 员：Y1\n货    品：品名A[B12,3]\n状    态：完成")]
        [InlineData("HaltStockInSms", @"已入库\n业务类型：停制入库\n客    户：客户X\n业 务 员：Y1\n货    品：品名A[B12,3]\n状    态：完成\n请查收")]
        [InlineData("ShipmentSms", @"已发货\n业务类型：成品发货\n客    户：客户K\n业 务 员：业务员Y\n货    品：产品P[A1,3]\n状    态：完成\n请查收")]
        [InlineData("TaskStatusMonitorSms", "接口任务状态监控\n监控类型：销售订单未创建\n版号：B12")]
        [InlineData("RepairReportSms", @"设备停机\n报修单号：R001\n报修类型：故障报修\n报修日期：2026-12-01\n主轴异响")]
        public void WeChat_RendersTheText(string type, string expected)
        {
            // The comparison is exact, so spacing inside the labels counts.
            Assert.Equal(expected, Samples.Parse(type).ToWXString());
        }

        [Theory]
        [InlineData("ContractApprovalSms")]
        [InlineData("InternalReturnSms")]
        [InlineData("ExternalReturnSms")]
        [InlineData("ProductionHaltSms")]
        [InlineData("ProductionOrderSms")]
        [InlineData("MaterialIssueSms")]
        [InlineData("FinishedGoodsStockInSms")]
        [InlineData("HaltStockInSms")]
        [InlineData("ShipmentSms")]
        public void WeChat_WritesRemarkLineBreaksAsEscapes(string type)
        {
            // A remark split by CRLF must come out with literal \n between its two lines. The
            // status line before it shows the remark is the fourth semicolon segment.
            Assert.EndsWith(@"：合格\n第一行\n第二行", Samples.Parse(type, "品名A[B12,3](客户X;Y1)：描述;类型;合格;第一行\r\n第二行").ToWXString());
        }

        /// <summary>
        /// The fields match the WeChat text, one per line. In these rows | stands for CRLF and is
        /// replaced before comparing, so the e-mail uses real line breaks.
        /// </summary>
        [Theory]
        [InlineData("VerificationCodeSms", "")]
        [InlineData("OrderSubmitSms", "到货|单  号：D001|客  户：客户X|业务员：Y1|货  品：品名A[B12]|加急")]
        [InlineData("DocumentApprovalSms", "请审批|业务类型：单据审批|发 起 人：张三|发起时间：2026-12-01|请尽快")]
        [InlineData("ReviewSms", "通过|业务类型：审稿|客    户：客户X|业 务 员：Y1|货    品：品名A[B12]|状    态：合格|加急")]
        [InlineData("ContractApprovalSms", "通过|业务类型：合同审批|客    户：客户X|业 务 员：Y1|货    品：品名A[B12,S3]|状    态：同意|备注")]
        [InlineData("ProcessNoticeSms", "工艺变更|业务类型：工艺指示|客    户：客户X|业 务 员：Y1|货    品：品名A[B12]|状    态：已下达|注意")]
        [InlineData("InternalReturnSms", "内部返工|业务类型：内返|客    户：客户X|业 务 员：Y1|货    品：品名A[B12,3]|状    态：已处理|复检")]
        [InlineData("ExternalReturnSms", "客户退货|业务类型：外返|客    户：客户X|业 务 员：Y1|货    品：品名A[B12,3]|状    态：已处理|复检")]
        [InlineData("ProductionHaltSms", "停机|业务类型：生产停制|客    户：客户X|业 务 员：Y1|货    品：品名A[B12,3]|状    态：已停制|待料")]
        [InlineData("ProductionOrderSms", "开制|业务类型：生产开制|客    户：客户X|业 务 员：Y1|货    品：品名A[B12,3]|状    态：已开制|加急")]
        [InlineData("TaskStatusReminderSms", "接口任务|起始时间：2026-12-01|截止时间：2026-12-02|成功10条")]
        [InlineData("MaterialIssueSms", "已领料|业务类型：生产领料|客    户：客户X|业 务 员：Y1|货    品：品名A[B12]|状    态：完成")]
        [InlineData("FinishedGoodsStockInSms", "已入库|业务类型：成品入库|客    户：客户X|业 务 员：Y1|货    品：品名A[B12,3]|状    态：完成")]
        [InlineData("HaltStockInSms", "已入库|业务类型：停制入库|客    户：客户X|业 务 员：Y1|货    品：品名A[B12,3]|状    态：完成|请查收")]
        [InlineData("ShipmentSms", "已发货|业务类型：成品发货|客    户：客户K|业 务 员：业务员Y|货    品：产品P[A1,3]|状    态：完成|请查收")]
        [InlineData("TaskStatusMonitorSms", "接口任务状态监控|监控类型：销售订单未创建|版号：B12")]
        [InlineData("RepairReportSms", "设备停机|报修单号：R001|报修类型：故障报修|报修日期：2026-12-01|主轴异响")]
        public void Email_RendersOneLineAField(string type, string lines)
        {
            Assert.Equal(lines.Replace("|", "\r\n"), Samples.Parse(type).ToEmailString());
        }

        /// <summary>
        /// Each row lists the template's data keys in order, with their values; an empty row means
        /// the type renders no template at all. Remark is absent where the sample has none. For
        /// TaskStatusReminderSms the two dates are joined with 至, and the remark loses the leading
        /// line break that the Remark property keeps.
        /// </summary>
        [Theory]
        [InlineData("VerificationCodeSms", "")]
        [InlineData("OrderSubmitSms", "first=到货|keyword1=D001|keyword2=客户X|keyword3=Y1|keyword4=品名A[B12]|remark=加急")]
        [InlineData("DocumentApprovalSms", "first=请审批|keyword1=单据审批|keyword2=张三|keyword3=2026-12-01|remark=请尽快")]
        [InlineData("ReviewSms", "first=通过|keyword1=审稿|keyword2=客户X|keyword3=Y1|keyword4=品名A[B12]|keyword5=合格|remark=加急")]
        [InlineData("ContractApprovalSms", "first=通过|keyword1=合同审批|keyword2=客户X|keyword3=Y1|keyword4=品名A[B12,S3]|keyword5=同意|remark=备注")]
        [InlineData("ProcessNoticeSms", "first=工艺变更|keyword1=工艺指示|keyword2=客户X|keyword3=Y1|keyword4=品名A[B12]|keyword5=已下达|remark=注意")]
        [InlineData("InternalReturnSms", "first=内部返工|keyword1=内返|keyword2=客户X|keyword3=Y1|keyword4=品名A[B12,3]|keyword5=已处理|remark=复检")]
        [InlineData("ExternalReturnSms", "first=客户退货|keyword1=外返|keyword2=客户X|keyword3=Y1|keyword4=品名A[B12,3]|keyword5=已处理|remark=复检")]
        [InlineData("ProductionHaltSms", "first=停机|keyword1=生产停制|keyword2=客户X|keyword3=Y1|keyword4=品名A[B12,3]|keyword5=已停制|remark=待料")]
        [InlineData("ProductionOrderSms", "first=开制|keyword1=生产开制|keyword2=客户X|keyword3=Y1|keyword4=品名A[B12,3]|keyword5=已开制|remark=加急")]
        [InlineData("TaskStatusReminderSms", "first=接口任务|keyword1=接口任务状态提醒|keyword2=2026-12-01至2026-12-02|remark=成功10条")]
        [InlineData("MaterialIssueSms", "first=已领料|keyword1=生产领料|keyword2=客户X|keyword3=Y1|keyword4=品名A[B12]|keyword5=完成")]
        [InlineData("FinishedGoodsStockInSms", "first=已入库|keyword1=成品入库|keyword2=客户X|keyword3=Y1|keyword4=品名A[B12,3]|keyword5=完成")]
        [InlineData("HaltStockInSms", "first=已入库|keyword1=停制入库|keyword2=客户X|keyword3=Y1|keyword4=品名A[B12,3]|keyword5=完成|remark=请查收")]
        [InlineData("ShipmentSms", "first=已发货|keyword1=成品发货|keyword2=客户K|keyword3=业务员Y|keyword4=产品P[A1,3]|keyword5=完成|remark=请查收")]
        [InlineData("TaskStatusMonitorSms", "first=接口任务状态监控|keyword1=销售订单未创建|keyword2=B12")]
        [InlineData("RepairReportSms", "first=设备停机|keyword1=R001|keyword2=故障报修|keyword3=2026-12-01|remark=主轴异响")]
        public void WeChatTemplate_IsValidJsonWithEachField(string type, string data)
        {
            string json = Samples.Parse(type).ToWXTemplateJson("openid1", "template1");

            // Here an empty string is the complete expected output, not a JSON document.
            if (data == "")
            {
                Assert.Equal("", json);
                return;
            }
            // JsonDocument.Parse throws on malformed text, so reaching the assertions also proves
            // the template is valid JSON.
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                JsonElement root = document.RootElement;
                // touser and template_id must echo the arguments passed to ToWXTemplateJson.
                Assert.Equal("openid1", root.GetProperty("touser").GetString());
                Assert.Equal("template1", root.GetProperty("template_id").GetString());
                // EnumerateObject follows document order, so the joined string checks which keys
                // are present and also their order.
                Assert.Equal(data, string.Join("|", root.GetProperty("data").EnumerateObject()
                    .Select(p => p.Name + "=" + p.Value.GetProperty("value").GetString())));
            }
        }

        /// <summary>
        /// Expected label text in the exception message: a Chinese label followed by a class and
        /// field in parentheses. Some types report an underscore-prefixed name such as _0016.BH
        /// instead of their own class name. DocumentApprovalSms shows nothing before the
        /// parenthesis.
        /// </summary>
        [Theory]
        [InlineData("OrderSubmitSms", "单号(OrderSubmitSms.OrderCode)")]
        [InlineData("DocumentApprovalSms", "(DocumentApprovalSms.Creator)")]
        [InlineData("ReviewSms", "版号(ReviewSms.EditionNumber)")]
        [InlineData("ContractApprovalSms", "版号(ContractApprovalSms.EditionNumber)")]
        [InlineData("ProcessNoticeSms", "版号(ProcessNoticeSms.EditionNumber)")]
        [InlineData("InternalReturnSms", "版号(InternalReturnSms.EditionNumber)")]
        [InlineData("ExternalReturnSms", "版号(ExternalReturnSms.EditionNumber)")]
        [InlineData("ProductionHaltSms", "版号(ProductionHaltSms.EditionNumber)")]
        [InlineData("ProductionOrderSms", "版号(ProductionOrderSms.EditionNumber)")]
        [InlineData("TaskStatusReminderSms", "描述(TaskStatusReminderSms.Description)")]
        [InlineData("MaterialIssueSms", "版号(MaterialIssueSms.EditionNumber)")]
        [InlineData("FinishedGoodsStockInSms", "版号(FinishedGoodsStockInSms.EditionNumber)")]
        [InlineData("HaltStockInSms", "版号(_0015.BH)")]
        [InlineData("ShipmentSms", "版号(_0016.BH)")]
        [InlineData("TaskStatusMonitorSms", "版号(_0022.Banhao)")]
        [InlineData("RepairReportSms", "报修单号(_0023._cCode)")]
        public void Validation_NamesTheMissingFieldAndSaveStoresNothing(string type, string field)
        {
            // Empty uses the parameterless constructor, so no field is set.
            SMS sms = Samples.Empty(type);
            // A fresh sender isolates the empty-row check below from rows saved by other tests.
            sms.Sender = Guid.NewGuid().ToString("N");

            // Assert.Throws requires exactly System.Exception, not a subclass, and its message
            // must contain the listed label.
            Assert.Contains(field, Assert.Throws<Exception>(() => sms.Save()).Message);
            // Save must throw before writing, so nothing may be stored under this sender.
            Assert.Empty(Samples.Rows(sms.Sender));
            // The same check applies to every render except the cloud SMS one.
            Assert.Contains(field, Assert.Throws<Exception>(() => sms.ToWXString()).Message);
            Assert.Contains(field, Assert.Throws<Exception>(() => sms.ToEmailString()).Message);
            Assert.Contains(field, Assert.Throws<Exception>(() => sms.ToWXTemplateJson("openid1", "template1")).Message);
        }
    }
}
