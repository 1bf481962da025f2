// Does the ISaGRAF workbench's part, and no more: describes a small ISaGRAF project with the
// stand-in classes, loads the add-in into the stand-in workbench and runs the post-compile task.
using System;
using System.IO;
using System.Linq;
using Extensibility;
using ISaGRAF.Acf.Control.Iec61131;
using ISaGRAF.Acf.Core.Authoring;
using ISaGRAF.ISaGRAF5.Control.Iec61131;
using ISaGRAF.Workbench;
using ngiobAddin;

namespace Example
{
  public static class Program
  {
    public const string LibraryName = "Hcc2Lib";

    // One library with two configurations, each with a resource holding variables and a POU with variables
    public static Isa5Library DescribeLibrary(string folder, string name)
    {
      // With folder "/hcc2" and name "Lib" the moniker is "/hcc2/Lib/Lib.isa", and i = 1 gives
      // "LibConfig1", "LibResource1" and full name "Lib.Config1.Resource1"; the tests depend on
      // these names.
      var library = new Isa5Library { Name = name, Moniker = Path.Combine(folder, name, name + ".isa") };
      for (int i = 1; i <= 2; i++)
      {
        var resource = new Isa5Resource { Name = name + "Resource" + i, FullName = name + ".Config" + i + ".Resource" + i };
        resource.Items.Add(new AcfVariable { Name = "Speed" });
        resource.Items.Add(new AcfPou { Name = "Main", Items = { new AcfVariable { Name = "Count" } } });
        library.Configurations.Add(new Isa5Configuration { Name = name + "Config" + i, Resources = { resource } });
      }
      return library;
    }

    public static int Main(string[] args)
    {
      // Takes the first argument as the output folder, made absolute; without one, a fresh folder
      // under the temp path is used so runs never share files.
      string folder = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
      Directory.CreateDirectory(folder);
      var solution = new AcfSolution();
      solution.Projects.Add(new AcfProject { ProjectFolder = folder, CamProject = DescribeLibrary(folder, LibraryName) });
      var workbench = new WorkbenchApplication(solution);

      var connect = new Connect();
      // OnConnection takes this by ref, so it must be a variable; the same one goes back to
      // OnDisconnection.
      Array custom = new object[0];
      connect.OnConnection(workbench.Application, ext_ConnectMode.ext_cm_Startup, null, ref custom);

      // ResourcePaths matches what AddinAamUtil.GetResourceFullPath gives for the first
      // configuration and resource, joined with backslashes on every platform.
      var task = new PostCompileTask
      {
        ProjectDir = folder + "\\" + LibraryName,
        SelectionName = LibraryName + "Config1",
        ResourceNumber = "1",
        ResourcePaths = folder + "\\" + LibraryName + "\\" + LibraryName + "Config1\\" + LibraryName + "Resource1"
      };
      bool ok = task.Execute();

      Console.WriteLine("Post-compile task returned " + ok + "; files written in " + folder + ":");
      foreach (var file in Directory.GetFiles(folder).OrderBy(f => f))
        Console.WriteLine("  " + Path.GetFileName(file));
      // Disconnecting removes the add-in's solution event sink from the workbench.
      connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
      // Exit code 0 only when the task reported success.
      return ok ? 0 : 1;
    }//Function Main
  }//Class Program
}//Namespace Example
