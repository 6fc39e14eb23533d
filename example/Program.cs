/*
 * Resolves a message type by name inside the SMS namespace and builds it from the given text. It
 * then prints the message's four renders, stamps the current local time as the send time and saves
 * it. The exit code tells a usage error apart from a parse or validation failure.
 */
using System;
using System.Reflection;

namespace WELROLOR.MES.BLL.SMS.Example
{
    /// <summary>
    /// 示例：按类型名解析一条短信，输出各种格式后保存
    /// 用法：dotnet run --project example -- TypeName "message text"
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 入口
        /// </summary>
        /// <param name="args">类型名与短信内容</param>
        /// <returns>0 保存成功，1 解析或验证失败，2 参数有误</returns>
        public static int Main(string[] args)
        {
            // The type is looked up only when there are exactly two arguments. The name is
            // prefixed with the SMS namespace, so ShipmentSms resolves within that namespace. Any
            // other argument count leaves type null.
            Type type = args.Length == 2 ? typeof(SMS).Assembly.GetType(typeof(SMS).Namespace + "." + args[0]) : null;
            // IsSubclassOf rejects SMS itself and any unrelated type in the assembly, so the cast
            // after construction cannot fail.
            if (type == null || !type.IsSubclassOf(typeof(SMS)))
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <TypeName> \"<message text>\"");
                return 2;
            }
            try
            {
                // Activator calls the type's string constructor by reflection, so an exception
                // thrown by the parser arrives wrapped in TargetInvocationException.
                SMS sms = (SMS)Activator.CreateInstance(type, args[1]);
                Console.WriteLine("ALiYun:  " + sms.ToALiYunSMSString());
                Console.WriteLine("WeChat:  " + sms.ToWXString());
                Console.WriteLine("E-mail:  " + sms.ToEmailString());
                Console.WriteLine("Template: " + sms.ToWXTemplateJson("sample-openid", "sample-template-id"));
                // SendTime must be set before Save so the stored row carries it.
                sms.SendTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                sms.Save();
                Console.WriteLine("saved: point " + sms.PointCode + ", edition " + sms.EditionNumber + ", serial " + sms.SerialNumber);
                return 0;
            }
            catch (Exception ex)
            {
                // The reflection wrapper is unwrapped so the printed text is the parser's or
                // validator's own message.
                Console.Error.WriteLine((ex is TargetInvocationException ? ex.InnerException : ex).Message);
                return 1;
            }
        }
    }
}
