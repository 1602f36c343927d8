using System;

using SurveillanceSystem.Types;

namespace SurveillanceSystem.Models
{
    /// <summary>
    /// 日志
    /// </summary>
    public class Log
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int No { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 日志类型
        /// </summary>
        public LogType Type { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Detail { get; set; }

        /// <summary>
        /// 构造日志
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="type">日志类型</param>
        /// <param name="userName">用户名</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="detail">描述</param>
        public Log(int id, LogType type, string userName, DateTime startTime, DateTime endTime, string detail)
        {
            // No is not set here and stays 0 until assigned, and EndTime is not checked against
            // StartTime. Log does not derive from ModelBase, so later property changes raise no
            // notification to bound views.
            ID = id;
            Type = type;
            UserName = userName;
            StartTime = startTime;
            EndTime = endTime;
            Detail = detail;
        }
    }
}
