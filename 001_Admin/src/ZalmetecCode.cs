using System;
using System.Web;
using System.IO;
using System.Web.UI;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Reflection;
using Zalmetec.Framework.Utils;
using Microsoft.Win32;
using Zalmetec.Gongxiang.UI.Admin;

/// <summary>
/// Finds this assembly's in-memory image, makes sure the native runtime DLL exists on disk, and
/// hands both to it. Startup must run before GetString.
/// </summary>
public class ZalmetecCode
{
    [DllImport("KERNEL32.DLL", EntryPoint = "GetModuleHandleA", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi)]
    static extern IntPtr GetModuleHandle(
     string lpModuleName
    );
    [DllImport("KERNEL32.DLL", EntryPoint = "SetEnvironmentVariableA", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi)]
    static extern bool SetEnvironmentVariable(
        string lpName,
        string lpValue
        );
    /// <summary>
    /// 32-bit exports; the matching 64 set below is used whenever IntPtr.Size is not 4.
    /// </summary>
    [DllImport("Zalmetec.Code.dll", EntryPoint = "CheckRuntime", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
    extern static int CheckRuntime(IntPtr ImageBase);
    [DllImport("Zalmetec.Code.dll", EntryPoint = "MainDLL", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi)]
    extern static bool MainDLL(IntPtr RuntimeBase, IntPtr AppBase);
    [DllImport("Zalmetec.Code.dll", EntryPoint = "GetModuleBase", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi)]
    extern static IntPtr GetModuleBase(string lpModuleName);

    [DllImport("Zalmetec.Code.dll", EntryPoint = "EncryptString", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi)]
    extern static IntPtr EncryptString(IntPtr ImageBase, int Stringid);
    [DllImport("Zalmetec.Code64.dll", EntryPoint = "CheckRuntime", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
    extern static int CheckRuntime64(IntPtr ImageBase);
    [DllImport("Zalmetec.Code64.dll", EntryPoint = "MainDLL", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi)]
    extern static bool MainDLL64(IntPtr RuntimeBase, IntPtr AppBase);
    [DllImport("Zalmetec.Code64.dll", EntryPoint = "GetModuleBase", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi)]
    extern static IntPtr GetModuleBase64(string lpModuleName);

    [DllImport("Zalmetec.Code64.dll", EntryPoint = "EncryptString", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi)]
    extern static IntPtr EncryptString64(IntPtr ImageBase, int Stringid);

    public enum MachineClass
    {
        UNKNOW = 0,
        X86 = 1,
        AMD64 = 2,
        IA64 = 3,
    }
    /// <summary>
    /// Set true when loading begins and then replaced by MainDLL's result, so only a false result
    /// allows a later retry.
    /// </summary>
    static bool started = false;
    static IntPtr AppImageBase = IntPtr.Zero;
    /// <summary>
    /// Number of bytes copied from the end of the executing assembly file to create the runtime
    /// DLL.
    /// </summary>
    static int ImportRuntimeSize = 65535;
    private static string ByteToString(byte[] inbuf)
    {
        string sReturnStr = System.Text.Encoding.ASCII.GetString(inbuf);
        return sReturnStr;
    }
    private static string ByteToString(byte[] inbuf, int Index, int Count)
    {
        string sReturnStr = System.Text.Encoding.ASCII.GetString(inbuf, Index, Count);
        return sReturnStr;
    }
    private static string GetRuntimeName()
    {
        byte[] bcode = new byte[] { (byte)'C', (byte)'a', (byte)'i', (byte)'c', (byte)'a', (byte)'i', (byte)'.', (byte)'C', (byte)'o', (byte)'d', (byte)'e', (byte)'.', (byte)'d', (byte)'l', (byte)'l' };
        return ByteToString(bcode);
    }
    /// <summary>
    /// ImportRuntime's result isn't checked; LoadRuntimes runs either way.
    /// </summary>
    public static void Startup()
    {
        if (!started)
        {
            ImportRuntime(AppDomain.CurrentDomain.BaseDirectory);
            LoadRuntimes();
        }
    }
    private static bool ImportRuntime(string bpath)
    {
        byte[] bcode = new byte[] { (byte)'/', (byte)':', (byte)';', (byte)'\\', (byte)'p', (byte)'a', (byte)'t', (byte)'h', (byte)'\0' };

        try
        {
            string sRuntime = GetRuntimeName();
            //Check Assembly is exists, If not, Create and import from this application
            //Then Set system environment path
            string sPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string rPath;
            // Makes rPath end with the character bcode[3]; an empty bpath makes Substring throw,
            // and the method returns false.
            if (bpath.Substring(bpath.Length - 1, 1) == ByteToString(bcode, 3, 1))
                rPath = bpath;
            else
                rPath = bpath + ByteToString(bcode, 3, 1);

            string sImportDir = rPath;
            // An existing file is kept as it is and never rewritten.
            if (!File.Exists(sImportDir + sRuntime))
            {
                try
                {
                    byte[] temper = new byte[ImportRuntimeSize + 1];
                    FileStream fs = new FileStream(sPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    // Example: a 200,000-byte assembly gives startptr 134,465 and copies its last
                    // 65,535 bytes. A file shorter than 65,535 bytes gives a negative seek, which
                    // throws. The buffer's extra byte is never written.
                    int startptr = (int)fs.Length - ImportRuntimeSize;
                    fs.Seek(startptr, SeekOrigin.Begin);
                    fs.Read(temper, 0, ImportRuntimeSize);
                    fs.Close();
                    FileStream fs2 = new FileStream(sImportDir + sRuntime, FileMode.Create, FileAccess.Write, FileShare.Write);
                    fs2.Seek(0, SeekOrigin.Begin);
                    fs2.Write(temper, 0, ImportRuntimeSize);
                    fs2.Close();

                }
                catch
                {
                    // Used when the application directory can't be written: the temp directory
                    // takes its place.
                    rPath = Path.GetTempPath();
                    if (rPath.Substring(rPath.Length - 1, 1) == ByteToString(bcode, 3, 1))
                        sImportDir = rPath;
                    else
                        sImportDir = rPath + ByteToString(bcode, 3, 1);
                    string pstr = Environment.GetEnvironmentVariable(ByteToString(bcode, 4, 4));
                    // Appended only when absent, so repeated fallbacks don't keep growing the
                    // variable; the Win32 call changes only this process's environment. A null
                    // value throws and ends in return false.
                    if (pstr.IndexOf(sImportDir) == -1)
                    {
                        SetEnvironmentVariable(ByteToString(bcode, 4, 4), pstr + ByteToString(bcode, 1, 1) + sImportDir.Replace(ByteToString(bcode, 0, 1), ByteToString(bcode, 3, 1)));
                    }
                    if (!File.Exists(sImportDir + sRuntime))
                    {
                        byte[] temper = new byte[ImportRuntimeSize + 1];
                        FileStream fs = new FileStream(sPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                        int startptr = (int)fs.Length - ImportRuntimeSize;
                        fs.Seek(startptr, SeekOrigin.Begin);
                        fs.Read(temper, 0, ImportRuntimeSize);
                        fs.Close();
                        FileStream fs2 = new FileStream(sImportDir + sRuntime, FileMode.Create, FileAccess.Write, FileShare.Write);
                        fs2.Seek(0, SeekOrigin.Begin);
                        fs2.Write(temper, 0, ImportRuntimeSize);
                        fs2.Close();
                    }
                }


            }

            return true;

        }
        catch
        {
            return false;
        }


    }
    /// <summary>
    /// Needs AppImageBase from LoadRuntimes. The uint id is cast to int, so 4,294,967,295 arrives
    /// as -1.
    /// </summary>
    public static string GetString(uint stringid)
    {
        string StringFromMem = "";
        if (IntPtr.Size == 4)
            StringFromMem = Marshal.PtrToStringAnsi(ZalmetecCode.EncryptString(ZalmetecCode.AppImageBase, (int)stringid));
        else
            StringFromMem = Marshal.PtrToStringAnsi(ZalmetecCode.EncryptString64(ZalmetecCode.AppImageBase, (int)stringid));

        return StringFromMem;
    }
    private static void LoadRuntimes()
    {
        IntPtr ImageBase = IntPtr.Zero;
        if (!started)
        {
            // Set before loading, so any Startup call made while loading is in progress does
            // nothing.
            started = true;
            MachineClass mclass;
            // Only X86 or IA64 is ever assigned, from pointer size alone; IA64 here selects the 64
            // exports.
            if (IntPtr.Size == 4)
                mclass = MachineClass.X86;
            else
                mclass = MachineClass.IA64;

            string sLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // Location is empty for assemblies loaded from bytes, so the fixed file name is tried
            // instead.
            if (sLocation == "")
                sLocation = "Zalmetec.Gongxiang.UI.dll";
            ImageBase = GetModuleHandle(sLocation);
            if (ImageBase == IntPtr.Zero)
            {
                if (mclass == MachineClass.X86)
                    ImageBase = GetModuleBase("Zalmetec.Gongxiang.UI.dll");
                else
                    ImageBase = GetModuleBase64("Zalmetec.Gongxiang.UI.dll");
            }
            if (ImageBase == IntPtr.Zero)
            {
                throw new Exception("Not find manager image of memory, Program exception !");
            }
            AppImageBase = ImageBase;
            string sRuntime = GetRuntimeName();

            int initruntime = (int)5;
            if (mclass == MachineClass.X86)
                initruntime = CheckRuntime(ImageBase);
            else
                initruntime = CheckRuntime64(ImageBase);
            // Codes 1 to 5 have their own messages; any other nonzero code gets the generic one.
            // The throw leaves started true, so this AppDomain won't retry, and the calling type's
            // static constructor fails.
            if (initruntime != 0)
            {
                string errorstr = "UNKWON ERROR";
                switch (initruntime)
                {
                    case 1:
                        errorstr = "Not find Framework Runtime, Please check you Framework!\n\r";
                        break;
                    case 2:
                        errorstr = "The Frmaework version is not support, please update your framework or restart setup .NET framework\n\rPlease get a new runtime support to website http://www.maxtocode.com/FrameworkSupport.html\n\r";
                        break;
                    case 3:
                        errorstr = "The Frmaework version is not support, please update your framework or restart setup .NET framework\n\rPlease get a new runtime support to website http://www.maxtocode.com/FrameworkSupport.html\n\rError Code : 0x0003\n\r";
                        break;
                    case 4:
                        errorstr = "Maker Decoder Error\n\r";
                        break;
                    case 5:
                        errorstr = "Imports Runtime DLL is Error\n\r";
                        break;
                }
                throw (new Exception(errorstr));
            }
            // Passed to MainDLL without a zero check.
            IntPtr RuntimeBase = GetModuleHandle(sRuntime);

            // A false result clears started, so a later Startup repeats the whole sequence.
            if (mclass == MachineClass.X86)
                started = MainDLL(RuntimeBase, ImageBase);
            else
                if (mclass == MachineClass.UNKNOW)
                started = MainDLL(RuntimeBase, ImageBase);
            else
                started = MainDLL64(RuntimeBase, ImageBase);
        }
    }
}
