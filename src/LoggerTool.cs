/*
 * Copies every Unity log message into a file under the persistent data path. The Unity callback,
 * which may run on any thread, only queues the message and sets an event. A background thread
 * started by Start waits on that event, drains the queue into a StreamWriter and flushes. Open and
 * Close create and dispose the single static instance. When the file reaches the size limit, the
 * thread renames it to a timestamped .bak file, starts a fresh writer and thread, and ends.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public class LoggerTool
{
    /// <summary>
    /// Single instance: Open does nothing if it already exists, and Close disposes it and clears
    /// the field so that a later Open builds a new one.
    /// </summary>
    private static LoggerTool sLogFileModule = null;

    private StreamWriter m_StreamWriter;
    private ManualResetEvent m_ManualResetEvent;
    private ConcurrentQueue<LogData> m_ConcurrentQueue;
    private bool m_ThreadRunning = false;

    private const string LOG_FILE_NAME = "ZED_log.log";

    private string logDirectoryPath = string.Empty;
    private string logFilePath = string.Empty;

    /// <summary>
    /// 5 * 1024 * 1024 = 5,242,880 bytes. The size is checked before a batch is written, so the
    /// file can pass this limit by up to one batch.
    /// </summary>
    private readonly int MAX_FILE_SIZE = 5 * 1024 * 1024;

    public static void Open()
    {
        if (sLogFileModule == null)
        {
            sLogFileModule = new LoggerTool();
        }
    }

    public static void Close()
    {
        if (sLogFileModule != null)
        {
            sLogFileModule.Dispose();
            sLogFileModule = null;
        }
    }

    /// <summary>
    /// Instances come only through Open. The writer and thread are started before the callback is
    /// hooked up, so the queue exists by the time the first message arrives.
    /// </summary>
    private LoggerTool()
    {
        logDirectoryPath = Path.Combine(Application.persistentDataPath, "Logs/");
        logFilePath = Path.Combine(logDirectoryPath, LOG_FILE_NAME);
        //防止路径转义
        logFilePath = logFilePath.Replace("\\", "/");
        if (!Directory.Exists(logDirectoryPath))
        {
            Directory.CreateDirectory(logDirectoryPath);
        }
        Debug.Log("logFilePath:" + logFilePath);
        Start();
        Application.logMessageReceivedThreaded += OnLogMessageReceivedThreaded;
    }

    void Start()
    {
        // An existing log is appended to, so each session adds a dated header below the previous
        // output.
        if (File.Exists(logFilePath))
            m_StreamWriter = new StreamWriter(logFilePath, true);
        else
            m_StreamWriter = new StreamWriter(logFilePath);
        m_StreamWriter.Write("\n\n\n --------======" + System.DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒") + "======--------\n");
        m_StreamWriter.Flush();

        // A fresh file after rotation keeps the queue, and its thread starts at once, so messages
        // still waiting are written to it.
        m_ManualResetEvent = new ManualResetEvent(m_ConcurrentQueue != null);
        m_ConcurrentQueue = m_ConcurrentQueue ?? new ConcurrentQueue<LogData>();
        m_ThreadRunning = true;
        var thread = new Thread(FileLogThread);
        thread.Start();
    }

    /// <summary>
    /// Clearing m_ThreadRunning and setting the event wakes the thread, which then finds the writer
    /// null and leaves its loop.
    /// </summary>
    void Stop()
    {
        try
        {
            m_ThreadRunning = false;
            m_ManualResetEvent.Set();
            m_StreamWriter.Close();
            m_StreamWriter.Dispose();
            m_StreamWriter = null;
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    void Dispose()
    {
        Application.logMessageReceivedThreaded -= OnLogMessageReceivedThreaded;
        Stop();
    }

    void OnLogMessageReceivedThreaded(string logString, string stackTrace, LogType type)
    {
        // Drops messages that arrive before Start has created the queue.
        if (m_ConcurrentQueue == null)
        {
            return;
        }
        m_ConcurrentQueue.Enqueue(new LogData()
        {
            log = logString,
            trace = stackTrace,
            level = type
        });

        m_ManualResetEvent.Set();
    }

    void FileLogThread()
    {
        while (m_ThreadRunning)
        {
            // Blocks until a message is queued or Stop sets the event. Reset comes before the queue
            // is drained, so a message queued while it is drained sets the event again.
            m_ManualResetEvent.WaitOne();
            m_ManualResetEvent.Reset();
            if (m_StreamWriter == null)
            {
                break;
            }

            // Rotation: the running thread stops the writer, renames the file, calls Start to open
            // a new file and launch a new thread, then returns so that only the new thread keeps
            // writing.
            if (new FileInfo(logFilePath).Length >= MAX_FILE_SIZE)
            {
                Stop();
                var directory = new DirectoryInfo(logDirectoryPath);
                string newPath = Path.Combine(logDirectoryPath, string.Format("ZED_log_{0}.log.bak", DateTime.Now.ToString("yyyyMMddHHmmss")));
                File.Move(logFilePath, newPath);
                Start();
                m_ManualResetEvent.WaitOne();
                return;
            }

            LogData data;
            while (m_ConcurrentQueue.Count > 0 && m_ConcurrentQueue.TryDequeue(out data))
            {
                // Plain logs are written without a stack trace. Warnings and every other type,
                // including errors, asserts and exceptions, get a leading newline and their trace.
                if (data.level == LogType.Log)
                {
                    m_StreamWriter.Write("[Log][" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "]" + data.log);
                }
                else if (data.level == LogType.Warning)
                {
                    m_StreamWriter.Write('\n');
                    m_StreamWriter.Write("[Warning][" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "]" + data.log);
                    m_StreamWriter.Write('\n');
                    m_StreamWriter.Write(data.trace);
                }
                else
                {
                    m_StreamWriter.Write('\n');
                    m_StreamWriter.Write("[Error][" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "]" + data.log);
                    m_StreamWriter.Write('\n');
                    m_StreamWriter.Write(data.trace);
                }
                // Every entry ends with CRLF, whatever its type.
                m_StreamWriter.Write("\r\n");
            }
            // Skipped after Stop so a closed writer is not flushed.
            if (m_ThreadRunning)
            {
                m_StreamWriter?.Flush();
            }
            Thread.Sleep(1);
        }
    }

    private class LogData
    {
        public string log { get; set; }
        public string trace { get; set; }
        public LogType level { get; set; }
    }
}
