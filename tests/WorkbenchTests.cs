using System;
using System.IO;
using System.Linq;
using Example;
using Extensibility;
using ISaGRAF.Acf.Core.Authoring;
using ISaGRAF.Acf.VsxBase.Utility;
using ISaGRAF.ISaGRAF5.Control.Iec61131;
using ISaGRAF.Workbench;
using ngiobAddin.ISaGRAF.workbench;
using Xunit;

// The add-in keeps the workbench in the BuildHelper singleton, and the output panes are shared
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ngiobAddin.Tests
{
  // The add-in loaded into the stand-in workbench, as the example joins them
  public class WorkbenchTests : IDisposable
  {
    /// <summary>
    /// xUnit makes a new instance per test, so each test writes into its own folder, and Dispose
    /// deletes it with all its contents.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    readonly AcfSolution solution = new AcfSolution();
    Array custom = new object[0];

    public WorkbenchTests()
    {
      Directory.CreateDirectory(folder);
      // VsOutput keeps its panes in a static dictionary, so text from earlier tests would
      // otherwise stay in them.
      VsOutput.ClearOutputWindow("ngiob Addin");
      VsOutput.ClearOutputWindow("Build");
    }

    public void Dispose()
    {
      Directory.Delete(folder, true);
    }

    Isa5Library AddLibrary(string name)
    {
      var library = Program.DescribeLibrary(folder, name);
      // Every library shares one ProjectFolder, and its moniker is folder/name/name.isa.
      solution.Projects.Add(new AcfProject { ProjectFolder = folder, CamProject = library });
      return library;
    }

    Connect Load(WorkbenchApplication workbench)
    {
      var connect = new Connect();
      connect.OnConnection(workbench.Application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
      return connect;
    }

    bool PostCompile(string libraryName)
    {
      // Only ProjectDir is set, joined with a backslash the way the example joins it.
      return new PostCompileTask { ProjectDir = folder + "\\" + libraryName }.Execute();
    }

    [Fact]
    public void LoadAndUnload()
    {
      var workbench = new WorkbenchApplication(solution);
      var connect = Load(workbench);

      // The expected version line carries the add-in assembly's write date in the current
      // culture's short format.
      string built = File.GetLastWriteTime(typeof(Connect).Assembly.Location).ToShortDateString();
      Assert.Contains("Connect : Version 1.00 (" + built + ")", VsOutput.GetOutputWindowText("ngiob Addin"));
      // After connecting, the Connect itself is expected to be the only solution event sink;
      // disconnecting must unadvise it.
      Assert.Same(connect, workbench.SolutionEventSinks.Values.Single());

      connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
      Assert.Empty(workbench.SolutionEventSinks);
    }

    [Fact]
    public void PostCompileGeneratesTheBuiltProjectsFiles()
    {
      AddLibrary("Other");
      AddLibrary("Built");
      Load(new WorkbenchApplication(solution));

      Assert.True(PostCompile("Built"));
      // Ordinal ordering keeps the expected order independent of culture.
      var files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal);
      // Only "Built" gets files: a .bin and a .routing per configuration and a .sym per resource,
      // two of each.
      Assert.Equal(new[] { "BuiltConfig1.bin", "BuiltConfig1.routing", "BuiltConfig2.bin", "BuiltConfig2.routing", "BuiltResource1.sym", "BuiltResource2.sym" }, files);
      string output = VsOutput.GetOutputWindowText("ngiob Addin");
      Assert.Contains("Post-Compile GenerateMappings for Resource Built.Config1.Resource1", output);
      Assert.Contains("Post-Compile GenerateMappings for Resource Built.Config2.Resource2", output);
      Assert.DoesNotContain("Other", output);
    }

    [Fact]
    public void PostCompileFailures()
    {
      // Replacing the generator with a plain object leaves the library without an IIsa5TargetData.
      AddLibrary("Built").OnlineSessionManager = new object();
      // With a null solution, QueryService for IAcfSolution fails with E_NOINTERFACE. The task is
      // still expected to return true after printing errors to both panes.
      Load(new WorkbenchApplication(null));
      Assert.True(PostCompile("Built"));
      Assert.Contains("Error: Unable to resolve solution", VsOutput.GetOutputWindowText("ngiob Addin"));
      Assert.Contains("Post Build Error: Unable to resolve solution", VsOutput.GetOutputWindowText("Build"));

      // Loading again hands the add-in a workbench whose solution resolves, so the task now
      // reaches the broken generator and is expected to return false.
      Load(new WorkbenchApplication(solution));
      Assert.False(PostCompile("Built"));
      Assert.Contains("Post-Compile Error", VsOutput.GetOutputWindowText("ngiob Addin"));
    }

    [Fact]
    public void FindConfiguration()
    {
      AddLibrary("First");
      var second = AddLibrary("Second");
      Load(new WorkbenchApplication(solution));
      // A configuration is expected to be found by name even when it belongs to the second
      // project, and not found once the solution is null.
      Assert.Same(second.Configurations[1], AddinAamUtil.FindConfiguration("SecondConfig2"));
      Assert.Null(AddinAamUtil.FindConfiguration("NoSuchConfig"));

      Load(new WorkbenchApplication(null));
      Assert.Null(AddinAamUtil.FindConfiguration("SecondConfig2"));
    }
  }//Class WorkbenchTests
}//Namespace ngiobAddin.Tests
