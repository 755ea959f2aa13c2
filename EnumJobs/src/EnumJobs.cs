/*
 * Prints, for each unit in a fixed table, the names of its diagnostic jobs that contain any listed
 * keyword. Main sets up the environment and initialises the Ediabas API once. For each unit it
 * runs "_JOBS" through JobOk, filters each result set's JOBNAME, and ends the API after the loop.
 */
using System; using System.Collections.Generic; using System.Runtime.InteropServices; using System.Threading;
class EnumJobs{
    // ecu
    static string[][] MODS = {
        new[]{"CAS","CAS"}, new[]{"FRM","FRM_70"}, new[]{"KOMBI","KOMB70"},
        new[]{"ACSM","ACSM2"}, new[]{"SZL","SZL"}, new[]{"IHKA","IHKA"},
        new[]{"DSC","DSC_87"}, new[]{"EGS","EGS"}, new[]{"EHC","EHC_70"},
        new[]{"VGSG","VGSG70"}, new[]{"FZD","FZD_70"}, new[]{"HKL","HKL_70"},
        new[]{"CID","CID_E70"}};

    /// <summary>
    /// True only if the state is 1 after polling stops. A state still 0 after 3000 polls, or any
    /// other state, means failure.
    /// </summary>
    static bool JobOk(string ecu, string job){
        Ediabas.API.apiJob(ecu, job, "", "");
        int w=0; while(Ediabas.API.apiState()==0 && w++<3000) Thread.Sleep(2); // ожидание результата (до ~6 c)
        return Ediabas.API.apiState()==1;
    }

    static void Main(){
        Environment.SetEnvironmentVariable("PATH", @"C:\EDIABAS\Bin;" + Environment.GetEnvironmentVariable("PATH"));
        Environment.SetEnvironmentVariable("EDIABAS","C:\\EDIABAS");
        System.IO.Directory.SetCurrentDirectory(@"C:\EDIABAS\Bin");  // чтобы EDIABAS нашёл ip/ecuconfig.txt и .prg
        if(!Ediabas.API.apiInitExt("", "", "ENUM", "")){
            Console.WriteLine("init fail "+Ediabas.API.apiErrorText()); return; }
        string[] pats={"COD","CODIER","LESEN","SCHREIB","C_C","FSW","PSW","NETTO","FA_LESEN","FA_SCHREIB"};

        foreach(var mod in MODS){
            string ecu=mod[1];
            if(!JobOk(ecu, "_JOBS")){
                Console.WriteLine($"\n### {mod[0]} ({ecu}) -> SGBD не загрузился"); continue; }
            ushort nsets; Ediabas.API.apiResultSets(out nsets);
            var kept=new List<string>();
            // Result sets are numbered from 1 through nsets inclusive. Sets without a JOBNAME are
            // skipped.
            for(ushort s=1;s<=nsets;s++){
                if(!Ediabas.API.apiResultText(out string jn,"JOBNAME",s,"")) continue;
                string u=(jn??"").ToUpper();
                // The break adds each job once even when several keywords match: "FA_LESEN"
                // matches "LESEN" and "FA_LESEN".
                foreach(string p in pats) if(u.Contains(p)){ kept.Add(jn.Trim()); break; }
            }
            Console.WriteLine($"\n### {mod[0]} ({ecu})  всего job'ов: {nsets}");
            foreach(var k in kept) Console.WriteLine("    "+k);
            if(kept.Count==0) Console.WriteLine("    (нет job'ов с кодировкой по ключевым словам)");
        }
        Ediabas.API.apiEnd();
        Console.WriteLine("\n=== done ===");
    }
}
