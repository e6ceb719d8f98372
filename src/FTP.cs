/*
 * Moves a package's contents description between the package file and an XML sidecar beside it.
 * The constructor runs the whole job: it checks that the package exists, wraps it in InstallInfo,
 * runs the upload or download action and stores the outcome in _retCode. Upload writes the sidecar
 * from the package's properties. For any non-Standard type whose package has no properties, it
 * extracts Contents.XML with 7zr.exe instead. Download reads the sidecar back; for non-Standard
 * types it first repacks the archive with it. On a drive-letter NTFS path both actions then attach
 * the contents as an XML stream on the package.
 */
using System;

using Renlenor.ApplicationData;
using DBConnectionDefault = Renlenor.ApplicationData.AppData.ConnectionDefault;

using System.IO;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Renlenor.Packaging {
    public class Ftp {
        /// <summary>
        /// Name of the contents file looked for directly under the temporary work folder, both
        /// after an extract-only run and before a repack.
        /// </summary>
        private const string _defaultContentsFileName = "Contents.XML";

        #region private Fields

        /// <summary>
        /// Set by the constructor only for the length of the chosen action and cleared afterward.
        /// Both public methods dereference it, so they depend on being run from the constructor.
        /// </summary>
        private InstallInfo _installInfo;
        /// <summary>
        /// Contents last read from the package properties, the extracted contents file or the
        /// sidecar; this is the value serialized to the sidecar or written into the NTFS stream.
        /// </summary>
        private XMLContents _xmlContents;

        /// <summary>
        /// The code only tells Standard apart from the rest, so ExtractIfPropertiesMissing and
        /// RebuildPackage behave the same in both actions.
        /// </summary>
        private FTPType _executeType;
        /// <summary>
        /// Stays null if the package file was missing, because the constructor returns before any
        /// action derives the sidecar path.
        /// </summary>
        private string _externalContentsFile;
        /// <summary>
        /// An action value outside the two FTPAction members sets nothing, leaving the default,
        /// Success.
        /// </summary>
        private ReturnCode _retCode;

        #endregion

        #region Enum Lists

        public enum FTPAction {
            Upload,
            Download,
        }
        public enum FTPType {
            Standard,
            ExtractIfPropertiesMissing,
            RebuildPackage,
        }
        /// <summary>
        /// UnexpectedError is returned only when 7zr.exe exits nonzero during a rebuild; exceptions
        /// from file or process calls propagate to the caller rather than becoming a code.
        /// </summary>
        public enum ReturnCode {
            Success,
            FilePropertiesMissing,
            ContentsFileMissing,
            InternalContentsFileMissing,
            ParentFileMissing,
            FileTypeNotNTFS,
            CouldNotCreatePropertiesFromContentsFile,
            CouldNotCreateContentsFileFromProperties,
            UnexpectedError
        }

        #endregion

        #region Public properties

        public string ExternalContentsFile {
            get {
                return _externalContentsFile;
            }
        }
        public ReturnCode RetCode {
            get {
                return _retCode;
            }
        }
        /// <summary>
        /// Each code maps to one translation key; a value outside the enum yields an empty string.
        /// </summary>
        public string ReturnText {
            get {
                switch(_retCode) {
                    case ReturnCode.Success:
                        return Translator.TranslateString("FTPMSG_SUCCESS");
                    case ReturnCode.FilePropertiesMissing:
                        return Translator.TranslateString("FTPMSG_FILEPROPERTIESMISSING");
                    case ReturnCode.ContentsFileMissing:
                        return Translator.TranslateString("FTPMSG_CONTENTSFILEMISSING");
                    case ReturnCode.InternalContentsFileMissing:
                        return Translator.TranslateString("FTPMSG_INTERNALCONTENTSFILEMISSING");
                    case ReturnCode.ParentFileMissing:
                        return Translator.TranslateString("FTPMSG_PARENTFILEMISSING");
                    case ReturnCode.FileTypeNotNTFS:
                        return Translator.TranslateString("FTPMSG_FILETYPENOTNTFS");
                    case ReturnCode.CouldNotCreatePropertiesFromContentsFile:
                        return Translator.TranslateString("FTPMSG_COULDNOTCREATEPROPERTIESFROMCONTENTSFILE");
                    case ReturnCode.CouldNotCreateContentsFileFromProperties:
                        return Translator.TranslateString("FTPMSG_COULDNOTCREATECONTENTSFILEFROMPROPERTIES");
                    case ReturnCode.UnexpectedError:
                        return Translator.TranslateString("FTPMSG_UNEXPECTEDERROR");
                    default:
                        return string.Empty;
                }
            }
        }
       #endregion

        #region Constructors

        /// <summary>
        /// A missing package sets ParentFileMissing without creating InstallInfo. Otherwise the
        /// chosen action's code is stored, and any exception escapes the constructor.
        /// </summary>
        public Ftp(string FTPFile, FTPAction action, FTPType ftpType) {
            _executeType = ftpType;

            try {
                if(!File.Exists(FTPFile)) {
                    _retCode = ReturnCode.ParentFileMissing;
                    return;
                }

                _installInfo = new InstallInfo(FTPFile);
                switch(action) {
                    case FTPAction.Upload:
                        _retCode = CreateContentsFileForFTP();
                        break;
                    case FTPAction.Download:
                        _retCode = LoadContentsFileFromFTP();
                        break;
                }
                
                _installInfo = null;
            }
            catch(Exception) {
                throw;
            }
        }

        #endregion

        #region Public methods

        public ReturnCode CreateContentsFileForFTP() {
            try {
                string vp0File = _installInfo.VP0FileName;
                // Swaps the last extension for ".xml", so "C:\pkg\a.vp0" becomes "C:\pkg\a.xml".
                // A name with no dot makes LastIndexOf return -1, and Substring then throws.
                _externalContentsFile = vp0File.Substring(0, vp0File.LastIndexOf(".")) + ".xml";
                // An existing sidecar counts as done and is neither overwritten nor checked, so
                // its contents stay until the file is deleted.
                if(File.Exists(_externalContentsFile)) {
                    return ReturnCode.Success;
                }

                _xmlContents = _installInfo.ReadVP0FileProperties();
                if(_xmlContents != null) {
                    // Success requires only that the file exists after Serialize; its content is
                    // not read back.
                    _xmlContents.Serialize(_externalContentsFile);
                    if(!File.Exists(_externalContentsFile)) {
                        return ReturnCode.CouldNotCreateContentsFileFromProperties;
                    }
                    return ReturnCode.Success;
                }
                else {
                    // Standard stops here; every other type falls through to extracting the
                    // contents file from the archive itself.
                    if(_executeType.Equals(FTPType.Standard)) {
                        return ReturnCode.FilePropertiesMissing;
                    }
                #region TEMPFOLDERCODE
                    #region Extract the vp0 the temporary folder
                    // GetTempFileName creates an empty file with a unique name; deleting it and
                    // creating a directory at the same path gives a fresh, unique work folder.
                    string fname = Path.GetTempFileName();
                    File.Delete(fname);
                    Directory.CreateDirectory(fname);

                    _installInfo.ExtractDirectory = fname + "\\";

                    string _appBasefolder = AppData.BaseFolder;

                    Process externalProcess = new Process();
                    externalProcess.EnableRaisingEvents = false;
                    // BaseFolder is concatenated directly, so it must end with a path separator
                    // for 7zr.exe to be found there.
                    externalProcess.StartInfo.FileName = _appBasefolder + "7zr.exe";
                    // 7-Zip's "e" command extracts without paths, so a contents file in a
                    // subfolder still lands directly in the temp folder; "-y" overwrites files of
                    // the same name instead of asking.
                    externalProcess.StartInfo.Arguments = "e -t7z \"" + _installInfo.VP0FileName + "\" -o\"" + fname + "\" -y";
                    externalProcess.StartInfo.CreateNoWindow = true;
                    externalProcess.StartInfo.WorkingDirectory = fname;
                    externalProcess.StartInfo.UseShellExecute = false;
                    externalProcess.Start();

                    // The exit code is not read on this path; a failed extraction shows up only as
                    // a missing contents file below.
                    externalProcess.WaitForExit();
                    externalProcess.Dispose();

                    string contentsFile = fname + "\\" + _defaultContentsFileName;
                    if(!File.Exists(contentsFile)) {
                        Directory.Delete(fname, true);
                        return ReturnCode.InternalContentsFileMissing;
                    }

                    // This copy does not overwrite, and it cannot collide: an existing sidecar
                    // already made the method return Success above.
                    File.Copy(contentsFile, _externalContentsFile);

                    // Must run before the next line deletes the work folder that holds the file.
                    _xmlContents = XMLContents.DeSerialize(contentsFile);
                    Directory.Delete(fname, true);
                    // By now the sidecar has been written, so this return leaves it in place, and
                    // a later upload would take the early Success return.
                    if(_xmlContents == null) {
                        return ReturnCode.CouldNotCreatePropertiesFromContentsFile;
                    }
                    
                    bool streamAttached = false;
                    // A rooted path starting with a backslash, such as a UNC path
                    // \\server\share\a.vp0 or \pkg\a.vp0, is skipped, so only drive-letter paths
                    // get a DriveInfo.
                    if(Path.IsPathRooted(_installInfo.VP0FileName) && !_installInfo.VP0FileName.StartsWith("\\")) {
                        DriveInfo dInfo = new DriveInfo(Path.GetPathRoot(_installInfo.VP0FileName));
                        // DriveFormat must equal "NTFS" exactly; any other format, such as FAT32,
                        // leaves streamAttached false.
                        if(dInfo != null && dInfo.DriveFormat.Equals("NTFS")) {
                            string xmlContents = XMLOperations.ToXml(_xmlContents,typeof(XMLContents));
                            NTFSFile winFile = new NTFSFile();
                            winFile.AddXMLContentsStream(_installInfo.VP0FileName,xmlContents);
                            streamAttached = true;
                        }
                    }
                    // Returned even though the sidecar has already been written and is kept.
                    if(!streamAttached) {
                        return ReturnCode.FileTypeNotNTFS;
                    }

                    return ReturnCode.Success;
                #endregion
                }
                #endregion

            }
            catch(Exception) {
                throw;
            }
        }
        /// <summary>
        /// The sidecar XML is required. It is deleted once the package holds its contents: after a
        /// rebuild, or once the stream is attached. A standard download on a drive without
        /// streams keeps it.
        /// </summary>
        public ReturnCode LoadContentsFileFromFTP() {
            try {
                string vp0File = _installInfo.VP0FileName;
                // Same derivation as in the upload, so both actions agree on one sidecar path per
                // package.
                _externalContentsFile = vp0File.Substring( 0, vp0File.LastIndexOf(".") )+".xml";
                if(!File.Exists(_externalContentsFile)) {
                    return ReturnCode.ContentsFileMissing;
                }

                // A sidecar that fails to deserialize returns before anything is rebuilt or
                // deleted.
                _xmlContents = XMLContents.DeSerialize(_externalContentsFile);
                if(_xmlContents == null) {
                    return ReturnCode.CouldNotCreatePropertiesFromContentsFile;
                }

                // The rebuild has to come before the deletion below, because
                // RefreshInnerContentsFile copies the sidecar into the archive; a failed rebuild
                // returns its code and keeps the sidecar.
                if(!_executeType.Equals(FTPType.Standard)) {
                    ReturnCode refreshCode = RefreshInnerContentsFile();
                    if(!refreshCode.Equals(ReturnCode.Success)) {
                        return refreshCode;
                    }
                }

                // A rebuilt package holds the sidecar's contents, so the sidecar goes; a rerun on a
                // non-NTFS path then returns ContentsFileMissing.
                if(!_executeType.Equals(FTPType.Standard)) {
                    File.Delete(_externalContentsFile);
                }

                bool streamAttached = false;
                if(Path.IsPathRooted(_installInfo.VP0FileName) && !_installInfo.VP0FileName.StartsWith("\\")) {
                    // vp0File holds the same path that the condition above checked.
                    DriveInfo dInfo = new DriveInfo(Path.GetPathRoot(vp0File));
                    if(dInfo != null && dInfo.DriveFormat.Equals("NTFS")) {
                        string xmlContents = XMLOperations.ToXml(_xmlContents
                            , typeof(XMLContents));
                        NTFSFile winFile = new NTFSFile();
                        winFile.AddXMLContentsStream(vp0File, xmlContents);
                        // For Standard this is where the sidecar goes; for other types it is
                        // already gone, and File.Delete on a missing file does nothing.
                        File.Delete(_externalContentsFile);
                        streamAttached = true;
                    }
                }
                // After a rebuild on a path that is not NTFS, the archive already holds the new
                // contents and the sidecar is deleted, yet this code is returned.
                if(!streamAttached) {
                    return ReturnCode.FileTypeNotNTFS;
                }

                return ReturnCode.Success;
            }

            catch(Exception) {
                throw;
            }
        }
        /// <summary>
        /// Extracts the archive, replaces its contents file with the sidecar XML, repacks it in the
        /// temp folder and swaps it in for the original. The original is kept as a timestamped
        /// backup until the new archive is in place; then the temp folder goes. A failed
        /// extraction or repack leaves the original as it is.
        /// </summary>
        private ReturnCode RefreshInnerContentsFile() {
            if(!File.Exists(_externalContentsFile)) {
                return ReturnCode.ContentsFileMissing;
            }
            
            #region refresh vp0 file
            // Same unique-folder trick as in the upload: the temp file is swapped for a directory
            // of that name.
            string fname = Path.GetTempFileName();
            File.Delete(fname);
            Directory.CreateDirectory(fname);

            _installInfo.ExtractDirectory = fname + "\\";

            string _appBasefolder = AppData.BaseFolder;

            Process externalProcess = new Process();
            externalProcess.EnableRaisingEvents = false;
            externalProcess.StartInfo.FileName = _appBasefolder + "7zr.exe";
            // "x" keeps the folders, so the files are repacked where they were.
            externalProcess.StartInfo.Arguments = "x -t7z \"" + _installInfo.VP0FileName + "\" -o\"" + fname + "\"";
            externalProcess.StartInfo.CreateNoWindow = true;
            externalProcess.StartInfo.WorkingDirectory = fname;
            externalProcess.StartInfo.UseShellExecute = false;
            externalProcess.Start();

            externalProcess.WaitForExit();
            // Read before Dispose, since ExitCode cannot be read from a disposed Process.
            bool extracted = externalProcess.ExitCode == 0;
            externalProcess.Dispose();
            if(!extracted) {
                Directory.Delete(fname, true);
                return ReturnCode.UnexpectedError;
            }

            string contentsFile = fname + "\\" + _defaultContentsFileName;
            // File.Copy does not overwrite, so any contents file from the archive is deleted
            // first, then replaced by the sidecar.
            if(File.Exists(contentsFile)) {
                File.Delete(contentsFile);
            }
            File.Copy(_externalContentsFile, contentsFile);

            string fileNames = string.Empty;
            DirectoryInfo dInfo = new DirectoryInfo(fname);

            // Lists only top-level entries. The contents file was just copied in, so the list, and
            // with it fileNames, is never empty.
            FileSystemInfo[] result = dInfo.GetFileSystemInfos();
            foreach(FileSystemInfo fInfo in result) {
                // Builds one include switch per extracted top-level file or folder, for example '
                // -i!"Contents.XML" -i!"bin"'. A folder is repacked with its contents.
                fileNames += " -i!\""+fInfo.Name+"\"";
            }

            FileInfo fInfoVP0 = new FileInfo(_installInfo.VP0FileName);
            // Only the bare name is passed, so 7-Zip, running in the work folder, creates the new
            // archive there, for example a.vp0 beside the extracted files.
            string newVP0FileName = fInfoVP0.Name;
            externalProcess = new Process();
            externalProcess.EnableRaisingEvents = false;
            externalProcess.StartInfo.FileName = _appBasefolder + "7zr.exe";
            // "a" adds the listed entries. The list was built before the archive existed, so the
            // archive is not packed into itself.
            externalProcess.StartInfo.Arguments = "a -t7z \"" + newVP0FileName + "\"" + fileNames;
            externalProcess.StartInfo.CreateNoWindow = true;
            externalProcess.StartInfo.WorkingDirectory = fname;
            externalProcess.StartInfo.UseShellExecute = false;
            externalProcess.Start();
            externalProcess.WaitForExit();
            bool repacked = externalProcess.ExitCode == 0;
            externalProcess.Dispose();
            if(!repacked) {
                Directory.Delete(fname, true);
                return ReturnCode.UnexpectedError;
            }

            string newVP0File = fname + "\\" + newVP0FileName;
            // "hh" is a 12-hour clock, so backups made at 1 AM and 1 PM on the same day in the
            // same second share a name. The backup stays in the temp folder beside the new
            // archive until the new archive has replaced the original.
            File.Copy(_installInfo.VP0FileName, newVP0File + "." + DateTime.Now.ToString("yyyyMMddhhmmss") + ".BackupOfOriginalVP0");
            // File.Copy does not overwrite, so the original must be deleted before the new archive
            // is copied over its path.
            File.Delete(_installInfo.VP0FileName);
            File.Copy(newVP0File, _installInfo.VP0FileName);
            // Deleting the work folder also removes the backup copy made above.
            Directory.Delete(fname, true);

            return ReturnCode.Success;
            #endregion
        }
        #endregion
    }
}
