/*
 * Keeps log lines in memory in a list guarded by QueueLock. Log formats each entry as time, type
 * and message, and can also print it to the console. The queue can be copied out, written to a
 * file, or cleared, and each of these takes the same lock, so calls from several threads do not
 * interleave on the list. Nothing is removed from the queue except by clear_log.
 */
using System;
using System.Collections.Generic;

using System.IO;

namespace DetectorThinClient
{
    [System.Serializable()]
    public class SM_Logger
    {

        public enum MessageType { Exception = 4, Warning = 5 }

        readonly object QueueLock = new object();
        List<String> MSG_Queue = new List<string>();

        public bool Log(String LoggerMSG, SM_Definitions.SM_Log_Entry_Type Type)
        {
            bool result = false;
            try
            {
                // The time uses the current culture's format, and commas in the message are not
                // escaped, so such a message adds extra fields when the log is read back as
                // comma-separated text.
                string LogLine = DateTime.Now.ToString() + "," + Type.ToString() + "," + LoggerMSG;
                if (SM_Definitions.LOGS_PRINT_TO_CONSOLE)
                    Console.WriteLine(LogLine);

                lock (QueueLock)
                {
                    MSG_Queue.Add(LogLine);
                    // Runs while QueueLock is held, so other threads that log, read, write or
                    // clear wait until it returns.
                    callExternalHandler(LogLine);
                }

                result = true;
            }
            catch (Exception e)
            {
                result = false;
            }

            return result;
        }

        public void callExternalHandler(String msg)
        {
        }

        internal string[] getLoggerQueue()
        {
            string[] result;

            lock (QueueLock)
            { 
            // Returns a copy, so a caller can use it while logging continues.
            result = MSG_Queue.ToArray();
            }

            return result;
            
        }

        public SM_Definitions.SM_OperationResult write_Log_to_File(string FileName, bool Append = false)
        {
            SM_Definitions.SM_OperationResult result;
          
            try
            {

                List<string> tmpToFile = new List<string>();


                tmpToFile.Add("TimeStamp,Type,Message");


                lock (QueueLock)
                {
                    // Only the copy is taken under the lock; the file is written after the lock is
                    // released. The queue is not cleared, so writing in append mode twice repeats
                    // both the header and the earlier entries.
                    tmpToFile.AddRange(MSG_Queue);
                }

                if (!Append)
                    File.WriteAllLines(@FileName, tmpToFile);
                else
                    File.AppendAllLines(@FileName, tmpToFile);
         
                

                result = new SM_Definitions.SM_OperationResult(true, "Logs written to file");
            }
            catch (Exception e)
            {
                if (SM_Definitions.LOGS_PRINT_TO_CONSOLE)
                {
                    Console.WriteLine("Error in write_Log_to_File: could not write to file");
                }
                result = new SM_Definitions.SM_OperationResult(false, "Could not write log to file");
            }

            return result;
        }


        /// <summary>
        /// Returns false only if clearing throws; an already empty queue still returns true.
        /// </summary>
        public bool clear_log()
        {
            bool result;
            try
            {
                lock (QueueLock)
                {

                    MSG_Queue.Clear();

                }
                result = true;
            }
            catch (Exception e)
            {
                result = false;
            }

            return result;
        }


    }
}
