// Stand-in for the main program brivinor.exe, which is outside this project. It carries only
// the file version that DorriRel compares, and prints that version when started.
// stubs/brivinor.proj builds it twice: 1.0.0.0 installed beside DorriRel.exe, and with NEWER the
// 1.1.0.0 that stubs/server/software/update/info.xml announces.
using System;
using System.Diagnostics;
using System.Reflection;

#if NEWER
[assembly: AssemblyFileVersion("1.1.0.0")]
#else
[assembly: AssemblyFileVersion("1.0.0.0")]
#endif

class BriviNor
{
    static void Main()
    {
        Console.WriteLine("brivinor " + FileVersionInfo.GetVersionInfo(typeof(BriviNor).Assembly.Location).FileVersion);
    }
}
