/*
 * Writes log messages to a daily text file through a producer-consumer queue. AddLine2LogFile
 * stamps each message and enqueues it under a lock on LogMsg, and a background thread started by
 * the constructor drains that queue in batches. openLogFile builds the dated file name that each
 * batch appends to, and mainLoop calls it again when the weekday changes. Written messages are
 * also kept in LogMsgHis and counted per severity in ErrorCounters. The constructor must call
 * openLogFile before starting the thread, so that LogFileFullName is set before the first batch.
 */
using System;
namespace DetectorThinClient {
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;
    using System.IO;

    //LOGER
    public class LogManager {
        /// <summary>
        /// One queued log entry. Being a struct, each Enqueue boxes a copy, so reusing the single
        /// aMsg field for every call does not change entries already in the queue.
        /// </summary>
        public struct AMsg {
            public DateTime theDateTime;
            public string theMsg;
            public string ModuleName, MethodName;
            public string ThreadName;
            public int Severity;
        }

        /// <summary>
        /// Day of year of the last AddLine2LogFile call. Its starting value of 0 never matches a
        /// real day, so the first call always clears LogMsgHis.
        /// </summary>
        private int lastDay = 0;

        /// <summary>
        /// Set just after and just before each sleep of the writer thread, so a caller can see when
        /// it last woke and last went idle.
        /// </summary>
        public DateTime lastWeakUp;
        public DateTime lastGotoSleep;

        public int Totelizer = 0;
        Queue LogMsg = new Queue();
        public Queue LogMsgHis = new Queue();
        string FileTag = "0000";
        public string myPathFileName;
        public int LastSeverity = 0;
        public string Modelname = "";
        public string LogFileFullName = "";
        /// <summary>
        /// Indexed by severity, slots 0 to 4. A message whose severity falls outside that range is
        /// written to the file but not counted.
        /// </summary>
        public int[] ErrorCounters = new int[5];
        AMsg aMsg = new AMsg();
        public string Lastmsg = "";

        List<string> alreadyShowedThread = new List<string>();
        List<string> alreadyShowedClass = new List<string>();

        public LogManager(string PathFileName, bool InitFile) {
            try {
                this.openLogFile(PathFileName, InitFile);
                // A background thread, so it ends when the process ends instead of keeping it
                // alive.
                Thread mainLoger = new Thread(this.mainLoop);
                mainLoger.IsBackground = true;
                mainLoger.Start();
                this.AddLine2LogFile("Start of Corvex session after boot or server restart", "LogManager", "Constructor", 0, Thread.CurrentThread.Name);
            } catch (Exception e) {
                Console.WriteLine("Unable to open Logger." + e.Message);
            }
        }

        private void openLogFile(string PathFileName, bool InitFile) {
            try {
                this.myPathFileName = PathFileName;

                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(PathFileName)) {
                    Directory.CreateDirectory(PathFileName);
                }

                // Date tag in yyyy-MM-dd form; for example, month 3 and day 9 are padded to "03"
                // and "09".
                this.FileTag = System.DateTime.Now.Year.ToString("0000") + "-" +
                              System.DateTime.Now.Month.ToString("00") + "-" +
                              System.DateTime.Now.Day.ToString("00");

                // Plain concatenation, so PathFileName must end with a path separator, as
                // @"c:\DTC_Logs\" in Program does.
                this.LogFileFullName = PathFileName + "Corvex_Detector_Log_" + this.FileTag + ".txt";

                // This only queues the line. When called from mainLoop it re-enters the LogMsg
                // lock already held, which C# locks allow, and the inner loop then writes this
                // entry in the same batch.
                this.AddLine2LogFile("Start of new log file", "LogManager", "Constructor", 0, Thread.CurrentThread.Name);
            } catch {
                Console.WriteLine("Unable to open Logger.");
            }
        }


        //LOGGER
        private void mainLoop() {
            string str;
            AMsg aMsg = new AMsg();
            
            StreamWriter rw = null;

            // This local tracks the weekday of the last batch. It is separate from the lastDay
            // field, which AddLine2LogFile keeps as a day of year.
            DateTime lastDay = new DateTime();
            lastDay = DateTime.Now;

            while (true) {
                try {
                    // Count is checked before taking the lock so that an idle pass does not open
                    // the file.
                    if (this.LogMsg.Count > 0) {
                        lock (this.LogMsg) {
                            // A weekday change between batches switches to a new dated file before
                            // the writer is created, so the whole batch goes to the new file.
                            if (lastDay.DayOfWeek != DateTime.Now.DayOfWeek) {
                                this.openLogFile(this.myPathFileName, true);
                            }

                            lastDay = new DateTime(DateTime.Now.Ticks);

                            // Append mode. The writer lives only for one batch and is closed after
                            // it.
                            rw = new StreamWriter(this.LogFileFullName, true);

                            while (this.LogMsg.Count > 0) {
                                aMsg = (AMsg)LogMsg.Dequeue();

                                // Fields are tab-separated: timestamp, severity, then module,
                                // method and thread, each padded with dots to 30 characters. For
                                // example, "LogManager" gains 20 dots; PadRight leaves longer
                                // names whole.
                                str = aMsg.theDateTime.ToString("yyyy/MM/dd HH:mm:ss") + "\t";
                                str = str + aMsg.Severity.ToString() + "\t";
                                // Module and method names are used without a null check; only a
                                // null thread name is handled, by the branch below.
                                str = str + aMsg.ModuleName.PadRight(30, '.') + "\t";
                                str = str + aMsg.MethodName.PadRight(30, '.') + "\t";

                                if (aMsg.ThreadName != null) {
                                    str = str + aMsg.ThreadName.PadRight(30, '.') + "\t";
                                } else {
                                    str = str + "...".PadRight(30, '.') + "\t";
                                }

                                str = str + aMsg.theMsg + "\t";

                                rw.WriteLine(str);
                                // Flushing after each line puts it in the file even if a later
                                // entry in the batch throws.
                                rw.Flush();

                                this.LogMsgHis.Enqueue(aMsg);
                                // Each entry of the batch is counted by its severity.
                                if (aMsg.Severity >= 0 && aMsg.Severity < this.ErrorCounters.Length) {
                                    this.ErrorCounters[aMsg.Severity]++;
                                }
                            }

                            rw.Close();
                        }
                    }



                    // The history is capped by clearing it entirely once it passes 1000 entries,
                    // not by trimming the oldest ones.
                    if (this.LogMsgHis.Count > 1000) {
                        this.LogMsgHis.Clear();
                    }

                    this.lastGotoSleep = DateTime.Now;

                    // A backlog shortens the pause to 3 seconds. Otherwise the thread waits 10
                    // seconds, so an entry can take about that long to reach the file.
                    if (this.LogMsg.Count > 0) {
                        Thread.Sleep(3000);
                    } else {
                        Thread.Sleep(10000);
                    }

                    this.lastWeakUp = DateTime.Now;
                } catch (Exception e) {
                    Console.WriteLine(e.Message + "\n Unable to add message to log file. Check working directory parameter.");
                }
            }
        }


        /// <summary>
        /// Can be called from any thread. The lock on LogMsg orders each enqueue against the writer
        /// thread's batch.
        /// </summary>
        public void AddLine2LogFile(string msg, string Module, string Method, int Severity, string ThreadName) {
            try {
                lock (this.LogMsg) {
                    // The first call on a new day of year clears the history, so LogMsgHis only
                    // collects entries raised since that day began.
                    if (this.lastDay != DateTime.Now.DayOfYear) {
                        this.LogMsgHis.Clear();
                    }

                    this.aMsg.ModuleName = Module;
                    this.aMsg.MethodName = Method;
                    this.aMsg.ThreadName = ThreadName;
                    this.aMsg.theMsg = msg;
                    this.aMsg.Severity = Severity;
                    // The timestamp is taken at enqueue time, so file lines show when a message
                    // was raised, not when it was written.
                    this.aMsg.theDateTime = DateTime.Now;
                    this.LogMsg.Enqueue(this.aMsg);
                    // Lastmsg and LastSeverity expose the most recently raised message to other
                    // code.
                    this.Lastmsg = this.aMsg.theMsg;
                    this.LastSeverity = this.aMsg.Severity;
                    this.lastDay = DateTime.Now.DayOfYear;
                }
            } catch (Exception e) {
                throw e;
            }
        }

    }
}
