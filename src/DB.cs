/*
 * Runs a named stored procedure against MariaDB through MySqlConnector and returns the affected
 * row count. Each call opens its own connection, which is disposed together with the command when
 * the call ends, even if the call throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;

namespace WELROLOR.MES.BLL
{
    /// <summary>
    /// 数据访问（MariaDB）
    /// 连接字符串取环境变量 MES_CONNECTION_STRING，未设置时连接 db/start.sh 建立的本机数据库
    /// </summary>
    public static class DB
    {
        /// <summary>
        /// 连接字符串
        /// </summary>
        private static readonly string _ConnectionString =
            Environment.GetEnvironmentVariable("MES_CONNECTION_STRING")
            ?? "Server=127.0.0.1;Port=3306;Database=mes_sms;User ID=mes;Password=mes;";

        /// <summary>
        /// 执行存储过程，返回受影响的行数
        /// </summary>
        /// <param name="procedureName">存储过程名</param>
        /// <param name="paramList">参数名与参数值</param>
        /// <returns></returns>
        public static int ExecuteNonQueryByProcedure(string procedureName, Dictionary<string, Object> paramList)
        {
            using (MySqlConnection connection = new MySqlConnection(_ConnectionString))
            using (MySqlCommand command = new MySqlCommand(procedureName, connection))
            {
                // StoredProcedure makes procedureName the procedure's name rather than SQL text.
                // Each dictionary key is passed as the parameter name, so keys must match the
                // procedure's parameters.
                command.CommandType = CommandType.StoredProcedure;
                // A null paramList throws here, before any connection is opened.
                foreach (KeyValuePair<string, Object> param in paramList)
                    command.Parameters.AddWithValue(param.Key, param.Value);
                // The connection is opened only after every parameter is bound, so it stays open
                // just for the call itself.
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }
    }
}
