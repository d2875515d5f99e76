/*
 * Kills every running process whose name is given by a /KILL= command-line argument. Main scans
 * the arguments, uses fixedArgument to spot the switch regardless of case and getPostfix to take
 * the text after the last '=', so a later /KILL= replaces an earlier one. Nothing is killed when
 * no argument carries the switch.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace ProcMaster {
  class ProcessKiller {
    enum ArgumentType {
      None = 0, KillProcess
    }

    public class MainParameters {
      string processToKill;
      public MainParameters() {
        processToKill = null;
      }
      public string ProcessName {
        get { return(processToKill); }
        set { processToKill = value; }
      }
    }

    [STAThread]
    static void Main(string[] args) {
      MainParameters mp = new MainParameters();
      for(int i = 0; i < args.Length; ++i) {
        ArgumentType at = fixedArgument(args[i]);
        if(at == ArgumentType.KillProcess) {
          mp.ProcessName = getPostfix(args[i]);
        }
      }

      if(mp.ProcessName != null) {
        Process[] procs = Process.GetProcessesByName(mp.ProcessName);
        foreach(Process proc in procs) {
          proc.Kill();
        }
      }
    }

    private static ArgumentType fixedArgument(string argument) {
      string[] Arguments = {
                                "/KILL="
                           };
      ArgumentType Result = ArgumentType.None;
      // Upper-casing makes /kill= and /KILL= match alike, and the switch may appear anywhere
      // within the argument.
      argument = argument.ToUpper(CultureInfo.CurrentCulture);

      if(argument.LastIndexOf(Arguments[0]) != -1)
        Result = ArgumentType.KillProcess;
      return Result;
    }

    private static string getPostfix(string argument) {
      string Result = null;
      // The name keeps its original casing, so /kill=notepad yields notepad.
      int Pos = argument.LastIndexOf('=');
      if(Pos != -1 && argument.Length > Pos)
        Result = argument.Substring(Pos + 1);
      return Result;
    }

  }

}
