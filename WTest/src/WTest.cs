/*
 * Runs one EDIABAS job from a fixed install folder: it sets the environment and working directory,
 * initialises the API, starts the info job on FRM_70, waits while its state is zero, then prints
 * three results or the error and ends the session.
 */
using System;
using System.IO;
using System.Threading;

class WTest {
    static void Main() {
        string ediabasBin = @"C:\EDIABAS\Bin";
        // The Bin folder goes first on PATH, before any API call, and only for this process.
        Environment.SetEnvironmentVariable("PATH", ediabasBin + ";" + Environment.GetEnvironmentVariable("PATH"));
        Environment.SetEnvironmentVariable("EDIABAS", @"C:\EDIABAS");
        Directory.SetCurrentDirectory(ediabasBin);

        bool ok = Ediabas.API.apiInitExt("", "", "ECUBACKUP", "");
        Console.WriteLine("apiInitExt -> " + ok + "  err=" + Ediabas.API.apiErrorCode() + " '" + Ediabas.API.apiErrorText() + "'");
        if (!ok) { Console.WriteLine("INIT FAILED"); return; }

        Ediabas.API.apiJob("FRM_70", "info", "", "");
        int i = 0;
        while (Ediabas.API.apiState() == 0 && i++ < 500) Thread.Sleep(10);
        int state = Ediabas.API.apiState();
        Console.WriteLine("state=" + state + " (1=READY,3=ERROR)  err=" + Ediabas.API.apiErrorCode());
        // Results are read only in state 1, each from result set 1.
        if (state == 1) {
            string v;
            Ediabas.API.apiResultText(out v, "ECU", 1, "");      Console.WriteLine("ECU      = " + v);
            Ediabas.API.apiResultText(out v, "REVISION", 1, ""); Console.WriteLine("REVISION = " + v);
            Ediabas.API.apiResultText(out v, "PACKAGE", 1, "");  Console.WriteLine("PACKAGE  = " + v);
            Console.WriteLine("=== WRAPPER BINDING VALIDATED (offline) ===");
        } else {
            Console.WriteLine("job error: " + Ediabas.API.apiErrorText());
        }
        Ediabas.API.apiEnd();
    }
}
