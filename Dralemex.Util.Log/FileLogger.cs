using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Dralemex.Util.Log
{
	/// <summary>
	/// ファイルを使ったミリ秒単位のロガー
	/// </summary>
	public class FileLogger
	{
		static BlockingCollection<string> logMessageQueue = new BlockingCollection<string>();
		static string logFilePath = null;
		static CancellationToken cancellationToken = CancellationToken.None;
		static Task loggerTask = null;

		static FileLogger()
		{
			loggerTask = Task.Factory.StartNew(() => WriteMessages());
		}

		/// <summary>
		/// ログファイルのパス
		/// </summary>
		public static string LogFilePath
		{
			get
			{
				return logFilePath;
			}
			set
			{
				logFilePath = value;
			}
		}

		/// <summary>
		/// メッセージ出力のタスクを操作するためのキャンセラクラスのインスタンスを取得/設定します
		/// </summary>
		/// <remarks>CancellationTokenSourceクラスを使うと良いでしょう</remarks>
		public static CancellationToken CancellationToken
		{
			get
			{
				return cancellationToken;
			}
			set
			{
				cancellationToken = value;
			}
		}

		/// <summary>
		/// 「書式化されたログメッセージ」を書式化されているかどうか分からないような渡し方をしてはいけない（書式化されたものだけを渡してくれ）
		/// </summary>
		public static void Log(string format, params object[] arguments)
		{
			// Formatting happens on the caller's thread, so the argument values are fixed at the
			// moment Log is called.
			logMessageQueue.Add(String.Format(format, arguments));
		}

		static void WriteMessages()
		{
			string message;
			// The token is read again after every wait of at most 100 ms, so one assigned after
			// this task started still stops it.
			while (!cancellationToken.IsCancellationRequested)
			{
				if (!logMessageQueue.TryTake(out message, 100))
					continue;
				// The file is reopened for every message, so a change to LogFilePath applies from
				// the next message written.
				try
				{
					using (FileStream fs = new FileStream(logFilePath, FileMode.Append, FileAccess.Write))
					using (StreamWriter sw = new StreamWriter(fs))
					{
						// The timestamp is taken when the background task writes the line, not when
						// Log was called, so queued messages can carry a later time.
						sw.WriteLine("[{0}] {1}", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff"), message);
					}
				}
				catch (Exception ex)
				{
					// A message that can't be written, with no path set yet or a failing write, is
					// dropped, and the writer goes on with the next one.
					System.Diagnostics.Debug.WriteLine(ex.Message);
				}
			}
		}
	}
}
