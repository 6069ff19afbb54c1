using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.IO;

namespace checkhelp2
{
    [DebuggerDisplay("Manual | Name = { ManualName }, Lang = { Lang }, Version = { Version }, Revision = { Revision }, Size = { Size }")]
    class Manual
    {
        /// <summary>
        /// The backing fields are hidden in the debugger, where the properties and DebuggerDisplay
        /// show the same values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _manualName = "";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _lang = "";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> _ralmetec4CodeList = new List<string>(10);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint _version = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint _revision = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _extension = "";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ulong _size_in_bytes = 0;

        //metodi di get per restituire gli attributi della classe
        public string ManualName { get { return _manualName; } }
        public string Lang { get { return _lang; } }
        /// <summary>
        /// This returns the live list, so changes made by a caller affect IsValidForCode and
        /// IsNullManual.
        /// </summary>
        public List<string> Ralmetec4CodeList { get { return _ralmetec4CodeList; } }
        public uint Version { get { return _version; } }
        public uint Revision { get { return _revision; } }
        public string Extension { get { return _extension; } }

        //regex statica predefinita dei manuali
        private static readonly Regex manual_regex = new Regex(@"manual_(?<lang>\w{2}-\w{2})_(?<ralmetec4_code>[\d\.]+)_(?<version>\d{4}).(?<revision>\d+).(?<extension>\w{3})");

        public ulong Size { get { return _size_in_bytes; } set { _size_in_bytes = value; } }

        /// <summary>
        /// Classe Manual - costruttore vuoto
        /// </summary>
        public Manual()
        { }

        /// <summary>
        /// Classe Manual - costruttore con variabile manual_name con path completo
        /// </summary>
        /// <param name="manual_name">stringa contenente il nome con il path completo del manuale</param>
        public Manual(string manual_name)
        {
            _manualName = manual_name;

            // A name that does not match leaves every parsed field at its default and Size at 0,
            // so IsNullManual returns true.
            if (IsValidManual())
            {
                _lang = manual_regex.Match(manual_name).Groups["lang"].Value;
                _ralmetec4CodeList.AddRange(manual_regex.Match(manual_name).Groups["ralmetec4_code"].Value.Split(new char[] { '.' }));
                _version = Convert.ToUInt32(manual_regex.Match(manual_name).Groups["version"].Value);
                // A revision larger than uint.MaxValue makes Convert.ToUInt32 throw
                // OverflowException out of the constructor. The four-digit version always fits.
                _revision = Convert.ToUInt32(manual_regex.Match(manual_name).Groups["revision"].Value);
                _extension = manual_regex.Match(manual_name).Groups["extension"].Value;
                // The size is read from disk, so the file must exist or FileInfo.Length throws.
                // The two-argument constructor avoids this by taking the size as a parameter.
                FileInfo manual_fileinfo = new FileInfo(manual_name);
                _size_in_bytes = (ulong)manual_fileinfo.Length;
            }
        }

        /// <summary>
        /// Classe Manual - costruttore con variabile manual_name e size_in_bytes
        /// </summary>
        /// <param name="manual_name">stringa contenente il nome del manuale</param>
        /// <param name="size_in_bytes">variabile ulong contenente la dimensione del manuale</param>
        public Manual(string manual_name, ulong size_in_bytes)
        {
            _manualName = manual_name;

            if (IsValidManual())
            {
                _lang = manual_regex.Match(manual_name).Groups["lang"].Value;
                _ralmetec4CodeList.AddRange(manual_regex.Match(manual_name).Groups["ralmetec4_code"].Value.Split(new char[] { '.' }));
                _version = Convert.ToUInt32(manual_regex.Match(manual_name).Groups["version"].Value);
                _revision = Convert.ToUInt32(manual_regex.Match(manual_name).Groups["revision"].Value);
                _extension = manual_regex.Match(manual_name).Groups["extension"].Value;
                _size_in_bytes = size_in_bytes;
            }
        }

        /// <summary>
        /// controlla se la classe Manual è vuota
        /// </summary>
        /// <returns></returns>
        public bool IsNullManual()
        {
            // The path and Size are ignored here. Any regex match sets a non-empty lang and at
            // least one code, so this is true only for the empty constructor or a name that did
            // not match.
            if (_lang == "" && _ralmetec4CodeList.Count == 0 && _version == 0 && _revision == 0 && _extension == "")
                return true;

            return false;
        }
        /// <summary>
        /// controlla se il manuale è valido
        /// </summary>
        /// <returns></returns>
        public bool IsValidManual()
        {
            return manual_regex.IsMatch(_manualName);
        }

        /// <summary>
        /// Funziona ausiliare per verificare che il manuale
        /// contenuto attualmente del membro di classe 
        /// 'manual_name' abbia la stessa lingua passata
        /// come parametro
        /// </summary>
        /// <param name="langToCompare">string - lingua da verificare</param>
        /// <returns>bool - true = stessa lingua, false = lingua diversa</returns>
        public bool IsSameLang(string langToCompare)
        {
            return _lang == langToCompare;
        }

        public bool IsValidForCode(string codeToCompare)
        {
            // Each dot-separated code is compared as an exact string, so "012" does not match
            // "12".
            return _ralmetec4CodeList.Contains(codeToCompare);
        }

        /// <summary>
        /// Funzione ausiliare per eseguire il confronto sulla
        /// versione di un manuale.
        /// </summary>
        /// <param name="versionToCompare">uint - versione da confrontare</param>
        /// <returns>int - minore di 0 se versionToCompare > di _version, 
        /// 0 se versionToCompare == _version, > 0 se versionToCompare < _version</returns> 
        public int CompareVersion(uint versionToCompare)
        {
            // The sign follows _version minus the argument: with version 5, CompareVersion(7) is
            // negative.
            return _version.CompareTo(versionToCompare);
        }

        /// <summary>
        /// Funzione ausiliare per eseguire il confronto sulla revisione
        /// di un manuale
        /// </summary>
        /// <param name="revisionToCompare">uint - revisione da convrontare</param>
        /// <returns>int - minore di 0 se revisionToCompare > di _revision, 
        /// 0 se revisionToCompare == _revision, > 0 se revisionToCompare < _revision</returns> 
        public int CompareRevision(uint revisionToCompare)
        {
            return _revision.CompareTo(revisionToCompare);
        }

        /// <summary>
        /// Funzione ausiliare per verificare che il manuale
        /// contenuto attualmente del membro di classe 
        /// 'manual_name' abbia la stessa estensione passata
        /// come parametro
        /// </summary>
        /// <param name="extensionToCompare">string - estensione da confrontare</param>
        /// <returns>bool - true = stessa estensione, false = estensione diversa</returns>
        public bool IsSameExtension(string extensionToCompare)
        {
            return _extension == extensionToCompare;
        }

        /// <summary>
        /// Funzione ausiliare per verificare che il manuale
        /// appartenga alla data_dir
        /// </summary>
        /// <param name="data_dir_path">string contenente il path della data_dir</param>
        /// <returns>bool - true = se fa parte della data_dir, altrimenti false</returns>
        public bool IsDataDirManual(string data_dir_path)
        {
            if (!IsNullManual())
            {
                string manual_dir = Path.GetDirectoryName(_manualName);
                // The directory must be the data dir or lie inside it, in any case.
                return (Path.GetFullPath(manual_dir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).StartsWith(
                    Path.GetFullPath(data_dir_path).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }
    }
}
