using System;
using System.Management;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Nucleus.Tools
{
	/// <summary>
	///   打印机相关操作类
	/// </summary>
	public class Printer
	{
        /// <summary>
        /// 获取打印机名称集合
        /// </summary>
        /// <returns>返回打印机名称集合</returns>
        public static System.Collections.Generic.List<string> GetPrinter()
        {
            // 因为Vista系统默认没有打印机，在打开页面时可能会出现错误， 所以这里处理一下
            System.Collections.Generic.List<string> r = new System.Collections.Generic.List<string>();

            // 创建一个查询对象，用于搜索系统内的M元件, 
            // 其语法风格类似SQL，
            // 即SELECT * from 条件  
            String wmiSQL = "SELECT * from Win32_Printer";

            // Any failure in the query or in reading a name clears the list, so callers get either
            // every printer or an empty list, never a partial one.
            try
            {
                ManagementObjectSearcher moSearcher = new ManagementObjectSearcher(wmiSQL);
                ManagementObjectCollection moCollection = moSearcher.Get();

                // 遍历出打印机名称
                foreach (ManagementObject mo in moCollection)
                {
                    // Each Win32_Printer instance is assumed to have a Name; a null value throws
                    // here and, through the catch below, empties the whole result.
                    r.Add(mo["Name"].ToString());
                }

                // 释放资源句柄
                moSearcher.Dispose();
                // These Dispose calls run only on success; when an exception is thrown they are
                // skipped.
                moCollection.Dispose();
            }
            catch(Exception ee)
            {
                r.Clear();
            }

            return r;
        }

		/// <summary>
		///   返回打印机状态枚举
		/// </summary>
		/// <param name = "printerName">打印机名称</param>
		/// <returns>返回打印机状态枚举</returns>
		public static PrinterState GetPrinterState(string printerName)
		{
			//默认为未知状态
			PrinterState result = PrinterState.Unknown;

			if (string.IsNullOrEmpty(printerName))
			{
				return result;
			}

            // 因为Vista系统默认没有打印机，在打开页面时可能会出现错误， 所以这里处理一下
            // 需要搜索的关键字
            String escapedName = printerName.Replace("\\", "\\\\").Replace("'", "\\'");
            // The pattern has a leading % and no trailing one, so it matches any printer whose
            // name ends with the given text; "HP" also matches "Office HP".
            String keyStr = string.Format("Name Like '%{0}'", escapedName);

            // 创建一个查询对象，用于搜索系统内的M元件, 
            // 其语法风格类似SQL，
            // 即SELECT * from WHERE 条件  
            String wmiSQL = "SELECT * from Win32_Printer WHERE " + keyStr;

            // Any query failure yields Unknown instead of an exception, so callers never see an
            // error from this method.
            try
            {
			    ManagementObjectSearcher moSearcher = new ManagementObjectSearcher(wmiSQL);
                ManagementObjectCollection moCollection = moSearcher.Get();

                // 遍历出打印机状态
                foreach (ManagementObject mo in moCollection)
                {
                    try
                    {
				        // With several matches, the last printer enumerated decides the result.
				        // The cast takes the raw WMI code, so the numbers in PrinterState must
				        // stay aligned with it.
				        result = (PrinterState)Convert.ToInt32(mo["ExtendedPrinterStatus"]);
			        }
			        catch
			        {
				        // A missing or non-numeric ExtendedPrinterStatus counts as Unknown for this
				        // printer only; enumeration continues.
				        result = PrinterState.Unknown;
			        }
                }

                // 释放资源句柄
                moSearcher.Dispose();
                moCollection.Dispose();
            }
            catch(Exception ee)
            {
                result = PrinterState.Unknown;
            }

			return result;
		}

		/// <summary>
		///   返回指定名称的打印机是否可以打印中，true:可以打印中,false:无法打印中。
		/// </summary>
		/// <param name = "printerName">获取打印机的名称</param>
		/// <returns>返回指定名称的打印机是否可以打印中的bool值</returns>
		public static bool IsPrinterOnline(string printerName)
		{
			// An empty name counts as unable to print, while an unknown status further down counts
			// as able to print.
			if (string.IsNullOrEmpty(printerName))
			{
				return false;
			}

			//获取打印机当前状态
			PrinterState CurrentState = Printer.GetPrinterState(printerName);

			//默认为可以打印
			bool result = true;

			// Only Offline, Error and NotAvailable block printing. Unknown, Paused and
			// StoppedPrinting, and a name that matched no printer, all return true.
			switch (CurrentState)
			{
				//网络掉线
				case PrinterState.Offline:
					//故障
				case PrinterState.Error:
					//不可用
				case PrinterState.NotAvailable:
					result = false;
					break;
				default:
					result = true;
					break;
			}

			return result;
		}

		/// <summary>
		///   打印机状态枚举
		/// </summary>
		public enum PrinterState
		{
			/// <summary>
			///   其它
			/// </summary>
			Other = 1,

			/// <summary>
			///   未知
			/// </summary>
			Unknown = 2,

			/// <summary>
			///   闲置
			/// </summary>
			Idle = 3,

			/// <summary>
			///   正在打印
			/// </summary>
			Printing = 4,

			/// <summary>
			///   正在预热
			/// </summary>
			WarmingUp = 5,

			/// <summary>
			///   已停止打印
			/// </summary>
			StoppedPrinting = 6,

			/// <summary>
			///   脱机
			/// </summary>
			Offline = 7,

			/// <summary>
			///   已暂停
			/// </summary>
			Paused = 8,

			/// <summary>
			///   错误
			/// </summary>
			Error = 9,

			/// <summary>
			///   忙
			/// </summary>
			Busy = 10,

			/// <summary>
			///   不可用
			/// </summary>
			NotAvailable = 11,

			/// <summary>
			///   正在等待
			/// </summary>
			Waiting = 12,

			/// <summary>
			///   正在处理
			/// </summary>
			Processing = 13,

			/// <summary>
			///   正在初始化
			/// </summary>
			Initialization = 14,

			/// <summary>
			///   电源节约
			/// </summary>
			PowerSave = 15,

			/// <summary>
			///   待删除
			/// </summary>
			PendingDeletion = 16,

			/// <summary>
			///   活动的IO
			/// </summary>
			IOActive = 17,

			/// <summary>
			///   人工喂纸
			/// </summary>
			ManualFeed = 18
		}
	}
}
