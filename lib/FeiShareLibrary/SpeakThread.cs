/*
 * Turns an article's title and body into speech audio by running espeak-ng on a background thread,
 * and tracks progress per session key. SpeakChinaThread writes the text to a temporary file next
 * to the output path and marks the key as in progress. It then starts a thread that waits for
 * espeak-ng, stores the outcome under the key and deletes the temporary file. State reads a shared
 * dictionary, so any instance with the same Sessionid sees the progress. TTSinfoThread lists the
 * voices espeak-ng reports.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace FeiShareLibrary
{
    /// <summary>
    /// 文章朗读: 用 espeak-ng 在后台把标题和内容读成 .wav 文件; 进度按 Sessionid 记下
    /// </summary>
    public class SpeakThread
    {
        /// <summary>
        /// Static and concurrent because the worker thread writes to it while request threads read
        /// it; this class never removes entries.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> states = new ConcurrentDictionary<string, string>();

        public string Sessionid { get; set; }
        public string Titlestr { get; set; }
        public string Bodystr { get; set; }
        /// <summary>
        /// 输出的 .wav 文件的物理路径
        /// </summary>
        public string Wulipath { get; set; }
        /// <summary>
        /// 出错信息, 没有出错时为 ""
        /// </summary>
        public string Msg { get; private set; } = "";

        /// <summary>
        /// 进度: 正在生成, 生成完成, 或出错信息
        /// </summary>
        public string State
        {
            // "" means no run has been started for this Sessionid.
            get { string s; return states.TryGetValue(Sessionid, out s) ? s : ""; }
        }

        /// <summary>
        /// 在后台生成
        /// </summary>
        public void SpeakChinaThread()
        {
            // Sessionid is copied into key before the thread starts, so changing the property
            // later does not redirect the thread's updates. The voice falls back to "cmn" when
            // SelectVoice is empty.
            string text = Wulipath + ".txt", voice = Fun.SelectVoice == "" ? "cmn" : Fun.SelectVoice, key = Sessionid;
            try
            {
                File.WriteAllText(text, Titlestr + "。\n" + Fun.Htmlno(Bodystr));
            }
            catch (Exception e)
            {
                // If the text file can't be written, only Msg is set and no state entry is made,
                // so State keeps its earlier value.
                Msg = e.Message;
                return;
            }
            // The state is set before the thread starts, so a poll made right after this call
            // already sees the run in progress.
            states[key] = "正在生成";
            new Thread(() =>
            {
                try
                {
                    using (Process p = Process.Start(new ProcessStartInfo("espeak-ng", "-v " + voice + " -f \"" + text + "\" -w \"" + Wulipath + "\"") { UseShellExecute = false }))
                    {
                        p.WaitForExit();
                        // A non-zero exit records failure; if the process can't be started at all,
                        // the exception message is stored instead.
                        states[key] = p.ExitCode == 0 ? "生成完成" : "生成失败";
                    }
                }
                catch (Exception e)
                {
                    states[key] = e.Message;
                }
                // The temporary text file is deleted whether or not generation worked.
                File.Delete(text);
            }).Start();
        }

        /// <summary>
        /// 系统可用的语音: espeak-ng 的语言代码 (可填入设置 SelectVoice), 由 TTSinfoThread 读出
        /// </summary>
        public string TTSInfo { get; private set; } = "";

        /// <summary>
        /// 读出系统可用的语音
        /// </summary>
        public void TTSinfoThread()
        {
            try
            {
                using (Process p = Process.Start(new ProcessStartInfo("espeak-ng", "--voices") { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    // The first output line is a header, so Skip(1) drops it; each remaining row
                    // is split on spaces and its second column is kept, while rows with fewer than
                    // two columns, such as a trailing empty line, are dropped.
                    TTSInfo = string.Join(", ", p.StandardOutput.ReadToEnd().Split('\n').Skip(1).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Where(c => c.Length > 1).Select(c => c[1]));
                    p.WaitForExit();
                }
            }
            catch (Exception e)
            {
                TTSInfo = e.Message;
            }
        }
    }
}
