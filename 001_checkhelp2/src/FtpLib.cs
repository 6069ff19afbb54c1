/*
 * 
 *   Class to connect to authorized ftp server
 *   check available manual for specific software version
 *   and download the manual
 * 
 *   Added authentication to access ftp server and added multi-threading
 * 
*/
using System;
using System.Net;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

using System.Windows.Forms;
using System.ComponentModel;

namespace checkhelp2
{
    /// <summary>
    /// Keeps FTP credentials and a base directory URI set by ConfigureDownload, lists and filters
    /// manual files on the server, and downloads chosen files on a BackgroundWorker while reporting
    /// one percentage across all files. ConfigureDownload must run before GetFilesToDownload and
    /// Download, because both read the stored credentials and Download builds each file URI from
    /// the stored base URI. Download returns at once, so the result properties only change after
    /// the worker completes.
    /// </summary>
    class FtpLib
    {
        /// <summary>
        /// Assigned by Download; DownloadManuals polls its CancellationPending and reports progress
        /// through it from the worker thread.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private BackgroundWorker _background_worker = null;
        /// <summary>
        /// The progress bar and label are reset in Download and then updated only by
        /// bgw_ProgressChanged.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ProgressBar _progress_bar = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Label _label_main = null;
        /// <summary>
        /// Written by bgw_RunWorkerCompleted from the value DownloadManuals returns; stays false
        /// until a run has completed.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool download_result = false;
        /// <summary>
        /// Set only after every file in the LANG list has been written; stays false if that list is
        /// empty or any file in it fails.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool has_downloaded_LANG = false;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool has_downloaded_LANG2 = false;

        /// <summary>
        /// Base directory URI ending in '/', built by ConfigureDownload; Connect sends PWD to it
        /// and each download appends a file name to it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Ftp_requestUriString = String.Empty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Ftp_userName = String.Empty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Ftp_password = String.Empty;
        /// <summary>
        /// Applied as UsePassive on every request built here, and nothing in this class changes it
        /// from true.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool use_PASV = true;

        /// <summary>
        /// Reads false until the background download has completed, since only the completion
        /// handler writes it.
        /// </summary>
        public bool DownloadResult 
        {
            get { return this.download_result; }
        }
        public bool HasDownloadedLang 
        {
            get { return this.has_downloaded_LANG; }
        }
        public bool HasDownloadedLang2 
        {
            get { return this.has_downloaded_LANG2; }
        }

        /// <summary>
        /// Sends one PWD request to the stored base URI with the stored credentials. On success it
        /// copies the server's status line into connection_status and returns an empty string; on a
        /// WebException it returns the exception message. The URI is built before the try, so a
        /// malformed base URI throws to the caller instead of returning a message.
        /// </summary>
        private string Connect(ref string connection_status)
        {
            FtpWebRequest _ftp_webrequest_connect = (FtpWebRequest)WebRequest.Create(new Uri(this._Ftp_requestUriString));
            _ftp_webrequest_connect.Proxy = null;
            _ftp_webrequest_connect.Method = "PWD";
            _ftp_webrequest_connect.Credentials = new NetworkCredential(this._Ftp_userName, this._Ftp_password);
            _ftp_webrequest_connect.UsePassive = this.use_PASV;
            // KeepAlive false closes the control connection after this request, so every request
            // in this class logs in again.
            _ftp_webrequest_connect.KeepAlive = false;

            try
            {
                FtpWebResponse _ftp_webresponse_connect = (FtpWebResponse)_ftp_webrequest_connect.GetResponse();
                connection_status = _ftp_webresponse_connect.StatusDescription;
                _ftp_webresponse_connect.Close();
                Program.log_tracer.Trace_Information(connection_status);

                return String.Empty;
            }
            catch (WebException e)
            {
                Program.log_tracer.Trace_Error(e.Message);
                return e.Message;
            }
            
        }

        /// <summary>
        /// Lists the manual directory under the requestUriString argument, not the URI stored by
        /// ConfigureDownload, but uses the stored credentials. Each listing line that the pattern
        /// accepts adds a Manual holding the file name and byte size to ftp_manual_list, which is
        /// appended to rather than cleared. Returns an empty string on success or the WebException
        /// message.
        /// </summary>
        private string GetFtpManualList(string requestUriString, string manualType, string lang, string ralmetec4_code, ref List<Manual> ftp_manual_list)
        {
            StringBuilder _sb_list = new StringBuilder();

            try
            {
                // An empty manualType lists "<root>/manual/", otherwise
                // "<root>/manual/<manualType>/"; the trailing slash makes LIST return the
                // directory's contents.
                FtpWebRequest _ftp_webrequest_list =
                    (manualType == String.Empty) ?
                        (FtpWebRequest)WebRequest.Create(new Uri(String.Format("{0}/{1}/", requestUriString, "manual"))) :
                        (FtpWebRequest)WebRequest.Create(new Uri(String.Format("{0}/{1}/", requestUriString, ("manual/" + manualType))));

                _ftp_webrequest_list.Proxy = null;
                _ftp_webrequest_list.Method = "LIST";
                _ftp_webrequest_list.Credentials = new NetworkCredential(this._Ftp_userName, this._Ftp_password);
                _ftp_webrequest_list.UsePassive = this.use_PASV;
                _ftp_webrequest_list.UseBinary = true;
                _ftp_webrequest_list.KeepAlive = false;

                FtpWebResponse _ftp_webresponse_list = (FtpWebResponse)_ftp_webrequest_list.GetResponse();

                StreamReader _sreader_list = new StreamReader(_ftp_webresponse_list.GetResponseStream());

                string _str_line = _sreader_list.ReadLine();

                while (_str_line != null)
                {
                    _sb_list.Append(_str_line);
                    Program.log_tracer.Trace_Information("(GetFtpManualList) FTP line: " + _str_line);

                    _sb_list.Append("\n");

                    string[] _stra_ftp_list = _str_line.Split(new Char[] { ' ' });


                    // The lang and ralmetec4_code values are spliced into the pattern without escaping,
                    // so any regex characters in them act as pattern syntax. The link count must
                    // be a single digit, and the unescaped dots before the extension match any
                    // character. For example, with lang "en" and ralmetec4_code "1200", the line
                    // "-rw-r--r-- 1 ftp ftp 204800 Jan 05 2019 manual_en_1.1200_2019.3.pdf"
                    // matches with filesize 204800.
                    Regex _r_ftp_list = new Regex(
                @"^(?<fileordir>[-dl])" +
                @"(?<ownerSec>[-r][-w][-x])" +
                @"(?<groupSec>[-r][-w][-x])" +
                @"(?<everyoneSec>[-r][-w][-x])" +
                @"\s+(?:\d)\s+(?<owner>\w+)\s+(?<group>\w+)\s+(?<filesize>\d+)\s+(?<month>\w+)\s+(?<day>\d{1,2})\s+(?<yearortime>\d{1,2}:?\d{1,2})" +
                @"\s+(?<filename>manual_(" +lang + 
                @")_([\d\.]*" + ralmetec4_code + @"[\d\.]*)_(\d{4}).(\d+).(\w{3}))$", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

                    // Lines in any other listing format, or naming another language or code, are
                    // skipped without adding an entry.
                    if (_r_ftp_list.Match(_str_line).Success)
                    {
                        // The filesize group holds only digits, so the conversion only fails if
                        // the number exceeds the UInt64 range.
                        Manual m = new Manual(_r_ftp_list.Match(_str_line).Groups["filename"].Value,
                            Convert.ToUInt64(_r_ftp_list.Match(_str_line).Groups["filesize"].Value));
                        ftp_manual_list.Add(m);
                        Program.log_tracer.Trace_Information(String.Format("\tDIR: {0} | FILE: {1} | SIZE: {2}B",
                                _ftp_webrequest_list.RequestUri.AbsolutePath,
                                _r_ftp_list.Match(_str_line).Groups["filename"].Value,
                                _r_ftp_list.Match(_str_line).Groups["filesize"].Value));
                    }
                    
                    _str_line = _sreader_list.ReadLine();
                }

                if (_sb_list.Length > 0)
                {
                    // Drops the newline appended after the last listing line.
                    _sb_list.Remove(_sb_list.ToString().LastIndexOf('\n'), 1);
                }

                _ftp_webresponse_list.Close();
                _sreader_list.Close();
                _sreader_list.Dispose();

                Program.log_tracer.Trace_Information("(GetFtpManualList) FTP manuals count: " + ftp_manual_list.Count.ToString());

                return String.Empty;
            }
            catch (WebException e)
            {
                Program.log_tracer.Trace_Error(e.Message);
               return e.Message;
            }
        }

        public string ConfigureDownload(string requestUriString, string manualType, string userName, string password)
        {
            _Ftp_userName = userName;
            _Ftp_password = password;
            _Ftp_requestUriString =
                    (manualType == String.Empty) ?
                    String.Format("{0}/{1}/", requestUriString, "manual") :
                    String.Format("{0}/{1}/", requestUriString, ("manual/" + manualType));

            string connection_status = "";
            string connection_error_msg;
            if ((connection_error_msg = this.Connect(ref connection_status)) == String.Empty)
            {
                // 257 is the standard FTP reply to PWD and 230 the reply for a completed login;
                // any other status is handed back as the error text.
                Regex _connect_response_code_regex = new Regex(@"^(257|230).*");
                if (_connect_response_code_regex.Match(connection_status).Success)
                {
                    return String.Empty;
                }
                return connection_status;
            }
                return connection_error_msg;
            }

        /// <summary>
        /// Lists the server's manuals for lang and ralmetec4_code, keeps only those that pass the
        /// version filter, and returns at most one of them. A listing error yields an empty list,
        /// with the message only logged by GetFtpManualList.
        /// </summary>
        public List<Manual> GetFilesToDownload(string requestUriString, string manualType, string lang, string ralmetec4_code, UInt32 sw_version,
            UInt32 local_lang_version, UInt32 local_lang_revision)
        {
            List<Manual> ftp_manual_list = new List<Manual>();
            List<Manual> download_list = new List<Manual>();
            CheckHelpLib library = new CheckHelpLib();

            string _ftp_list_error_message = GetFtpManualList(requestUriString, manualType, lang, ralmetec4_code, ref ftp_manual_list);

            if (_ftp_list_error_message == String.Empty)
            {
                // A file is kept when its CompareVersion against sw_version is at most zero, and
                // against the local version it is either zero with a CompareRevision above zero or
                // above zero outright.
                download_list = ftp_manual_list.FindAll(delegate(Manual m)
                {
                    return (
                    m.IsSameLang(lang) &&
                    m.IsValidForCode(ralmetec4_code) &&
                    m.CompareVersion(sw_version) <= 0 &&
                    (m.CompareVersion(local_lang_version) == 0 && m.CompareRevision(local_lang_revision) > 0 ||
                     m.CompareVersion(local_lang_version) > 0));
                });

                // When several files pass, only the one chosen by GetLatestManualFromList is kept;
                // sw_version is padded on the right with zeros to four characters, so 12 becomes
                // "1200" and 1200 stays "1200".
                if (download_list.Count > 1)
                {
                    Manual manual_to_download = 
                        library.GetLatestManualFromList(
                            download_list,
                            sw_version.ToString().PadRight(4, '0'));
                    
                    download_list.Clear();
                    download_list.Add(manual_to_download);
                }
               
            }

            return download_list;
        }

        /// <summary>
        /// Wires the worker's handlers, resets the progress bar to 0 of 100 and clears the label,
        /// then starts DownloadManuals on the worker and returns without waiting. The handlers are
        /// added on every call.
        /// </summary>
        public void Download(string output_dir,
            List<Manual> download_list_LANG, List<Manual> download_list_LANG2,
            BackgroundWorker bgw, ProgressBar pb, Label label_main)
        {
            _background_worker = bgw;
            _progress_bar = pb;
            _label_main = label_main;
            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true, and DownloadManuals calls it after every read.
            _background_worker.WorkerReportsProgress = true;
            _background_worker.DoWork += new DoWorkEventHandler(bgw_DoWork);
            _background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
            // In silent mode no progress handler is attached, so the bar and label keep their
            // reset values.
            if (!Program.silentMode)
			{
				// not silent mode
				_background_worker.ProgressChanged += new ProgressChangedEventHandler(bgw_ProgressChanged);
			}
            _progress_bar.Value = 0;
            _progress_bar.Minimum = 0;
            _progress_bar.Maximum = 100;
            _label_main.Text = string.Empty;

            // bgw_DoWork unpacks this array by position, so the order output directory, LANG list,
            // LANG2 list must match there.
            _background_worker.RunWorkerAsync(new object[] {output_dir,
                download_list_LANG, download_list_LANG2});
        }

        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            _progress_bar.Value = e.ProgressPercentage;
            // The label text is set through Invoke so the change runs on the thread that owns the
            // label.
            _label_main.Invoke(new MethodInvoker(() =>
            {
                _label_main.Text = String.Format("{0}%", e.ProgressPercentage.ToString());
            }
            ));
        }

        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Copies the boolean DownloadManuals returned into the field behind DownloadResult.
            this.download_result = (bool)e.Result;
        }

        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Casts the three arguments in the order Download packed them.
            object[] arguments = e.Argument as object[];
            string output_dir = (string)arguments[0];
            List<Manual> download_list_LANG = (List<Manual>)arguments[1];
            List<Manual> download_list_LANG2 = (List<Manual>)arguments[2];

            try
            {
                e.Result = DownloadManuals(output_dir, download_list_LANG, download_list_LANG2);
            }
            catch
            {
                // Any exception escaping DownloadManuals marks the run as cancelled instead of
                // setting a result.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Downloads every file of the LANG list and then every file of the LANG2 list into
        /// output_dir, reporting progress as bytes read over the combined size of both lists.
        /// Returns true when both lists finish and false on the first exception, which is logged;
        /// the flag for a list is set only if all of its files finish.
        /// </summary>
        private bool DownloadManuals(string output_dir, List<Manual> download_list_LANG, List<Manual> download_list_LANG2)
        {
            // get total size            
            UInt64 total_size = 0;
            UInt32 total_bytes_read = 0;
            
            // get total file list size
            download_list_LANG.ForEach(delegate(Manual m)
            {
                total_size += m.Size;
            });
            
            // get total file list size
            download_list_LANG2.ForEach(delegate(Manual m)
            {
                total_size += m.Size;
            });

            try
            {
                // download 'LANG' files
                if (download_list_LANG.Count > 0)
                {
                    download_list_LANG.ForEach(delegate(Manual m)
                    {
                        // The base URI ends in '/', so Path.Combine appends the file name without
                        // inserting a separator.
                        UriBuilder manual_Uri = new UriBuilder(Path.Combine(this._Ftp_requestUriString, m.ManualName));
                        FtpWebRequest _Ftp_download_request = (FtpWebRequest)WebRequest.Create(manual_Uri.Uri);
                        _Ftp_download_request.Proxy = null;
                        _Ftp_download_request.Method = "RETR";
                        _Ftp_download_request.Credentials = new NetworkCredential(this._Ftp_userName, this._Ftp_password);
                        _Ftp_download_request.UsePassive = this.use_PASV;
                        _Ftp_download_request.UseBinary = true;
                        _Ftp_download_request.KeepAlive = false;

                        FtpWebResponse _Ftp_download_response = (FtpWebResponse)_Ftp_download_request.GetResponse();

                        Stream _Ftp_download_stream = _Ftp_download_response.GetResponseStream();

                        string newDownloadedFile = Path.Combine(output_dir, m.ManualName);

                        // FileMode.Create overwrites any existing file of the same name in
                        // output_dir.
                        FileStream bw_fs = new FileStream(newDownloadedFile, FileMode.Create,
                        FileAccess.Write);

                        uint bytes_read = 0;
                        byte[] read_buffer = new byte[512];
                        // Reads in 512-byte chunks until Read returns 0 at the end of the stream.
                        while ((bytes_read = Convert.ToUInt32(_Ftp_download_stream.Read(read_buffer, 0, read_buffer.Length))) > 0)
                        {
                            if (!_background_worker.CancellationPending)
                            {
                                total_bytes_read += bytes_read;
                                bw_fs.Write(read_buffer, 0, Convert.ToInt32(bytes_read));
                                uint percentage = 0;
                                try
                                {
                                    // Continuing the 300 and 700 byte example, 500 bytes read
                                    // gives 500 * 100 / 1000 = 50. If both lists have zero total
                                    // size the division throws, the empty catch keeps percentage
                                    // at 0, and 0 is reported.
                                    percentage = Convert.ToUInt32(((UInt64)total_bytes_read * 100) / total_size);
                                }
                                catch { }
                                _background_worker.ReportProgress(Convert.ToInt32(percentage));
                            }
                            else
                            {
                                bw_fs.Flush();
                                bw_fs.Dispose();
                                _Ftp_download_stream.Flush();
                                _Ftp_download_stream.Close();
                                _Ftp_download_response.Close();
                            }
                        }
                        
                        bw_fs.Flush();
                        bw_fs.Dispose();
                        _Ftp_download_stream.Flush();
                        _Ftp_download_stream.Close();
                        _Ftp_download_response.Close();
                    });

                    // Reached only after every file in the list has been written without an
                    // exception.
                    has_downloaded_LANG = true;
                }

                // download 'LANG2' files
                if (download_list_LANG2.Count > 0)
                {
                    // Same steps as the LANG loop; total_bytes_read carries on from the LANG
                    // files, so the percentage continues from where that loop ended.
                    download_list_LANG2.ForEach(delegate(Manual m)
                    {
                        UriBuilder manual_Uri = new UriBuilder(Path.Combine(this._Ftp_requestUriString, m.ManualName));
                        FtpWebRequest _Ftp_download_request = (FtpWebRequest)WebRequest.Create(manual_Uri.Uri);
                        _Ftp_download_request.Proxy = null;
                        _Ftp_download_request.Method = "RETR";
                        _Ftp_download_request.Credentials = new NetworkCredential(this._Ftp_userName, this._Ftp_password);
                        _Ftp_download_request.UsePassive = this.use_PASV;
                        _Ftp_download_request.UseBinary = true;
                        _Ftp_download_request.KeepAlive = false;

                        FtpWebResponse _Ftp_download_response = (FtpWebResponse)_Ftp_download_request.GetResponse();

                        Stream _Ftp_download_stream = _Ftp_download_response.GetResponseStream();

                        string newDownloadedFile = Path.Combine(output_dir, m.ManualName);

                        FileStream bw_fs = new FileStream(newDownloadedFile, FileMode.Create,
                        FileAccess.Write);

                        uint bytes_read = 0;
                        byte[] read_buffer = new byte[512];
                        while ((bytes_read = Convert.ToUInt32(_Ftp_download_stream.Read(read_buffer, 0, read_buffer.Length))) > 0)
                        {
                            if (!_background_worker.CancellationPending)
                            {
                                total_bytes_read += bytes_read;
                                bw_fs.Write(read_buffer, 0, Convert.ToInt32(bytes_read));
                                uint percentage = 0;
                                try
                                {
                                    percentage = Convert.ToUInt32(((UInt64)total_bytes_read * 100) / total_size);
                                }
                                catch { }
                                _background_worker.ReportProgress(Convert.ToInt32(percentage));
                            }
                            else
                            {
                                bw_fs.Flush();
                                bw_fs.Dispose();
                                _Ftp_download_stream.Flush();
                                _Ftp_download_stream.Close();
                                _Ftp_download_response.Close();
                            }
                        }

                        bw_fs.Flush();
                        bw_fs.Dispose();
                        _Ftp_download_stream.Flush();
                        _Ftp_download_stream.Close();
                        _Ftp_download_response.Close();
                    });

                    has_downloaded_LANG2 = true;
                }

                return true;
            }
            catch (Exception e)
            {
                Program.log_tracer.Trace_Error(e.Message);
                return false;
            }
        }
    }
}
