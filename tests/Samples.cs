using System;
using System.Collections.Generic;
using MySqlConnector;
using WELROLOR.MES.BLL.SMS;

namespace WELROLOR.MES.BLL.SMS.Tests
{
    /// <summary>
    /// One text form of each message type, and the database the tests read back from
    /// </summary>
    public static class Samples
    {
        /// <summary>
        /// Text form of each type, as its ToSmsString writes it
        /// </summary>
        public static readonly Dictionary<string, string> Text = new Dictionary<string, string>
        {
            { "VerificationCodeSms", "您的动态验证码123456，请勿泄露" },
            { "OrderSubmitSms", "到货：品名A[B12](D001；客户X；Y1)：加急" },
            { "DocumentApprovalSms", "请审批：单据审批;发起人:[张三];2026-12-01;(请尽快)" },
            { "ReviewSms", "品名A[B12](客户X;Y1)：通过;审稿;合格;加急" },
            { "ContractApprovalSms", "品名A[B12,S3](客户X;Y1)：通过;合同审批;同意;备注" },
            { "ProcessNoticeSms", "品名A[B12](客户X;Y1)：工艺变更;工艺指示;已下达;注意" },
            { "InternalReturnSms", "品名A[B12,3](客户X;Y1)：内部返工;内返;已处理;复检" },
            { "ExternalReturnSms", "品名A[B12,3](客户X;Y1)：客户退货;外返;已处理;复检" },
            { "ProductionHaltSms", "品名A[B12,3](客户X;Y1)：停机;生产停制;已停制;待料" },
            { "ProductionOrderSms", "品名A[B12,3](客户X;Y1)：开制;生产开制;已开制;加急" },
            { "TaskStatusReminderSms", "接口任务(2026-12-01至2026-12-02)：\r\n成功10条" },
            { "MaterialIssueSms", "品名A[B12](客户X;Y1)：已领料;生产领料;完成;" },
            { "FinishedGoodsStockInSms", "品名A[B12,3](客户X;Y1)：已入库;成品入库;完成;" },
            { "HaltStockInSms", "品名A[B12,3](客户X;Y1)：已入库;停制入库;完成;请查收" },
            { "ShipmentSms", "产品P[A1,3](客户K;业务员Y)：已发货;成品发货;完成;请查收" },
            { "TaskStatusMonitorSms", "接口任务状态监控：销售订单未创建：B12" },
            { "RepairReportSms", "故障报修;设备停机;报修单号:R001;主轴异响;报修时间:2026-12-01" },
        };

        /// <summary>
        /// Makes the named type through its string constructor
        /// </summary>
        public static SMS Parse(string type, string text)
        {
            return (SMS)Activator.CreateInstance(typeof(SMS).Assembly.GetType("WELROLOR.MES.BLL.SMS." + type), text);
        }

        /// <summary>
        /// Makes the named type from its sample text
        /// </summary>
        public static SMS Parse(string type)
        {
            return Parse(type, Text[type]);
        }

        /// <summary>
        /// Makes an empty message of the named type
        /// </summary>
        public static SMS Empty(string type)
        {
            return (SMS)Activator.CreateInstance(typeof(SMS).Assembly.GetType("WELROLOR.MES.BLL.SMS." + type));
        }

        /// <summary>
        /// Every render of a message, one after the other
        /// </summary>
        public static string Renders(SMS sms)
        {
            return string.Join("|", sms.ToALiYunSMSString(), sms.ToWXString(), sms.ToEmailString(), sms.ToWXTemplateJson("u1", "t1"));
        }

        /// <summary>
        /// Saves the message under a sender of its own and returns the rows stored for it
        /// </summary>
        public static List<string[]> SaveAndRead(SMS sms)
        {
            sms.Sender = Guid.NewGuid().ToString("N");
            sms.Save();
            return Rows(sms.Sender);
        }

        /// <summary>
        /// Point, content, edition and serial of the rows saved by the sender
        /// </summary>
        public static List<string[]> Rows(string sender)
        {
            string connectionString = Environment.GetEnvironmentVariable("MES_CONNECTION_STRING")
                ?? "Server=127.0.0.1;Port=3306;Database=mes_sms;User ID=mes;Password=mes;";
            List<string[]> rows = new List<string[]>();
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand command = new MySqlCommand("SELECT Point, Content, BanHao, XuHao FROM HD_SMS WHERE Sender = @sender", connection))
            {
                command.Parameters.AddWithValue("@sender", sender);
                connection.Open();
                using (MySqlDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(new[] { reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3) });
            }
            return rows;
        }
    }
}
