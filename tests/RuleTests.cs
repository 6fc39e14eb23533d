/*
 * Tests the individual rules behind parsing and rendering. They cover how bracketed editions and
 * serials split and whether full-width and ASCII separators parse alike. They also cover when an
 * absent remark still yields a template remark key, how verification codes and task dates are
 * read, and that saved content parses back. A last group checks that emptying one field makes
 * validation name it. Several tests compare the four renders joined by Samples.Renders rather than
 * single properties.
 */
using System;
using System.Collections.Generic;
using Xunit;
using WELROLOR.MES.BLL.SMS;

namespace WELROLOR.MES.BLL.SMS.Tests
{
    /// <summary>
    /// The rules that parsing, rendering and validation rest on
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// [A1,3] gives edition A1 and serial 3. Without a comma the serial is empty, not null.
        /// </summary>
        [Theory]
        [InlineData("ShipmentSms", "产品P[A1,3](客户K;业务员Y)：已发货;成品发货;完成;", "A1", "3")]
        [InlineData("ShipmentSms", "产品P[A1](客户K;业务员Y)：已发货;成品发货;完成;", "A1", "")]
        [InlineData("ReviewSms", "品名A[B12](客户X;Y1)：通过;审稿;合格;", "B12", "")]
        public void Brackets_HoldTheEditionAndTheSerialAfterTheComma(string type, string text, string edition, string serial)
        {
            SMS sms = Samples.Parse(type, text);

            Assert.Equal(edition, sms.EditionNumber);
            Assert.Equal(serial, sms.SerialNumber);
        }

        /// <summary>
        /// MemberData source yielding one row for each sample type.
        /// </summary>
        public static IEnumerable<object[]> Types()
        {
            foreach (string type in Samples.Text.Keys)
                yield return new object[] { type };
        }

        [Theory]
        [MemberData(nameof(Types))]
        public void Separators_FullWidthAndAsciiParseAlike(string type)
        {
            string text = Samples.Text[type];
            // The baseline is all four renders of the unchanged sample.
            string expected = Samples.Renders(Samples.Parse(type, text));

            // Turning every full-width separator into ASCII, and every ASCII one into full-width,
            // must leave all renders unchanged. The DocumentApprovalSms sample already mixes both
            // kinds.
            Assert.Equal(expected, Samples.Renders(Samples.Parse(type, text.Replace("：", ":").Replace("；", ";"))));
            Assert.Equal(expected, Samples.Renders(Samples.Parse(type, text.Replace(":", "：").Replace(";", "；"))));
        }

        /// <summary>
        /// The last column says whether the template should still hold a remark key when the text
        /// gives no remark. OrderSubmitSms has no remark segment at all, and both return types keep
        /// the key.
        /// </summary>
        [Theory]
        [InlineData("ReviewSms", "品名A[B12](客户X;Y1)：通过;审稿;合格;", false)]
        [InlineData("ContractApprovalSms", "品名A[B12,S3](客户X;Y1)：通过;合同审批;同意;", false)]
        [InlineData("ProcessNoticeSms", "品名A[B12](客户X;Y1)：工艺变更;工艺指示;已下达;", false)]
        [InlineData("ProductionHaltSms", "品名A[B12,3](客户X;Y1)：停机;生产停制;已停制;", false)]
        [InlineData("ProductionOrderSms", "品名A[B12,3](客户X;Y1)：开制;生产开制;已开制;", false)]
        [InlineData("MaterialIssueSms", "品名A[B12](客户X;Y1)：已领料;生产领料;完成;", false)]
        [InlineData("FinishedGoodsStockInSms", "品名A[B12,3](客户X;Y1)：已入库;成品入库;完成;", false)]
        [InlineData("HaltStockInSms", "品名A[B12,3](客户X;Y1)：已入库;停制入库;完成;", false)]
        [InlineData("ShipmentSms", "产品P[A1,3](客户K;业务员Y)：已发货;成品发货;完成;", false)]
        [InlineData("OrderSubmitSms", "到货：品名A[B12](D001；客户X；Y1)", true)]
        [InlineData("InternalReturnSms", "品名A[B12,3](客户X;Y1)：内部返工;内返;已处理;", true)]
        [InlineData("ExternalReturnSms", "品名A[B12,3](客户X;Y1)：客户退货;外返;已处理;", true)]
        public void Remark_WithoutOneTheTemplateWritesTheBlockOnlyWhereItAlwaysDoes(string type, string text, bool block)
        {
            SMS sms = Samples.Parse(type, text);

            // The match is on the quoted key, so a value that happens to contain the word does not
            // count.
            Assert.Equal(block, sms.ToWXTemplateJson("openid1", "template1").Contains("\"remark\""));
            // An absent remark must not leave a trailing \n in the WeChat text or a trailing CRLF
            // in the e-mail.
            Assert.False(sms.ToWXString().EndsWith(@"\n"));
            Assert.False(sms.ToEmailString().EndsWith("\r\n"));
        }

        /// <summary>
        /// The code is the six characters after 动态验证码, so a longer run is cut: 12345678 gives
        /// 123456.
        /// </summary>
        [Theory]
        [InlineData("动态验证码123456", "{\"code\":\"123456\"}")]
        [InlineData("您的动态验证码12345678，请勿泄露", "{\"code\":\"123456\"}")]
        public void VerificationCode_IsTheSixCharactersAfterTheMarker(string text, string expected)
        {
            Assert.Equal(expected, new VerificationCodeSms(text).ToALiYunSMSString());
        }

        [Fact]
        public void VerificationCode_ShorterThanSixThrows()
        {
            // Fewer than six characters after the marker throws in the constructor. An empty
            // message fails only when rendered, and names the code field.
            Assert.Throws<ArgumentOutOfRangeException>(() => new VerificationCodeSms("动态验证码12345"));
            Assert.Contains("验证码(VerificationCodeSms.code)", Assert.Throws<Exception>(() => new VerificationCodeSms().ToALiYunSMSString()).Message);
        }

        [Fact]
        public void TaskStatusReminder_ReadsDatesFromTheBracketsAndNeedsTheirSeparator()
        {
            // The dates come from the parentheses, split at 至. The remark is everything after the
            // colon, with its inner CRLF.
            TaskStatusReminderSms sms = new TaskStatusReminderSms("接口任务(2026-12-01至2026-12-02)：\r\n成功10条\r\n失败0条");

            Assert.Equal(@"接口任务\n起始时间：2026-12-01\n截止时间：2026-12-02\n成功10条\n失败0条", sms.ToWXString());
            // In the template JSON the inner CRLF becomes a JSON \n escape, and the leading line
            // break is dropped.
            Assert.Contains("\"remark\":{\"value\":\"成功10条\\n失败0条\"", sms.ToWXTemplateJson("openid1", "template1"));
            // With a single date in the parentheses, the begin date stays unset, so rendering
            // throws naming BeginDate.
            Assert.Contains("起始时间(TaskStatusReminderSms.BeginDate)",
                Assert.Throws<Exception>(() => new TaskStatusReminderSms("接口任务(2026-12-01)：成功").ToWXString()).Message);
        }

        [Fact]
        public void TaskStatusMonitor_ReadsDescriptionAndEditionAndKeepsItsType()
        {
            // ASCII colons split the text into three parts. The first part is not used as the
            // type, and the e-mail still opens with 接口任务状态监控.
            TaskStatusMonitorSms sms = new TaskStatusMonitorSms("其他类型:采购订单未创建:B7");

            Assert.Equal("{\"BH\":\"B7\"}", sms.ToALiYunSMSString());
            Assert.Equal("接口任务状态监控|监控类型：采购订单未创建|版号：B7", sms.ToEmailString().Replace("\r\n", "|"));
        }

        public static IEnumerable<object[]> Built()
        {
            // These messages are built through property setters rather than by parsing, so the
            // stored text is produced by the type's own formatter.
            yield return new object[] { new RepairReportSms { cCode = "R001", CreateDate = "2026-12-01", Description = "设备停机", Remark = "主轴异响" } };
            yield return new object[] { new DocumentApprovalSms { Creator = "张三", CreateDate = "2026-12-01", Description = "请审批", Remark = "请尽快" } };
            yield return new object[] { new TaskStatusReminderSms { BeginDate = "2026-12-01", EndDate = "2026-12-02", Description = "接口任务", Remark = "成功10条" } };
        }

        [Theory]
        [MemberData(nameof(Built))]
        public void StoredText_ParsesBackToTheMessageThatWasBuilt(SMS built)
        {
            // Index 1 is the Content column of the single stored row.
            string content = Assert.Single(Samples.SaveAndRead(built))[1];

            // Parsing the stored content must reproduce all four renders of the built message.
            Assert.Equal(Samples.Renders(built), Samples.Renders(Samples.Parse(built.GetType().Name, content)));
        }

        /// <summary>
        /// Each row empties one property of a parsed sample and expects its label in the error. The
        /// ShipmentSms rows show each property reported under its own name, for example
        /// CustomerName as _0016.KH.
        /// </summary>
        [Theory]
        [InlineData("ShipmentSms", "EditionNumber", "版号(_0016.BH)")]
        [InlineData("ShipmentSms", "PinMing", "品名(_0016.PinMing)")]
        [InlineData("ShipmentSms", "CustomerName", "客户(_0016.KH)")]
        [InlineData("ShipmentSms", "SalesRep", "业务员(_0016.YWY)")]
        [InlineData("ShipmentSms", "Description", "描述(_0016.Description)")]
        [InlineData("ShipmentSms", "BusinessType", "业务类型(_0016.YWLX)")]
        [InlineData("ShipmentSms", "Result", "状态(_0016.Result)")]
        [InlineData("DocumentApprovalSms", "Remark", "(DocumentApprovalSms.Remark)")]
        [InlineData("RepairReportSms", "Remark", "备注(_0023.Remark)")]
        [InlineData("TaskStatusReminderSms", "Remark", "状态(TaskStatusReminderSms.Remark)")]
        public void Validation_NamesTheFieldThatIsEmpty(string type, string property, string field)
        {
            SMS sms = Samples.Parse(type);
            // An empty string, not null, is what validation must reject here.
            sms.GetType().GetProperty(property).SetValue(sms, "");

            Assert.Contains(field, Assert.Throws<Exception>(() => sms.ToWXString()).Message);
        }
    }
}
