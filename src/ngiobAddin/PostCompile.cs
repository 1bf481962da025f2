/*
 * MSBuild task run after an ISaGRAF compile. It finds the solution through the DTE held by
 * BuildHelper, selects the project whose folder plus library name equals ProjectDir, and then, for
 * each configuration, generates network routing and device binary files, followed by symbol table
 * files for each resource. Progress and errors go to the add-in's output pane. The task's result
 * comes from GenerateMappings alone: errors while generating binaries are logged but do not fail
 * the build.
 */
using ISaGRAF.Acf.Control.Iec61131;
using ISaGRAF.Acf.VsxBase.Utility;
using ISaGRAF.ISaGRAF5.Control.Iec61131;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;
using ngiobAddin.ISaGRAF;
using ngiobAddin.ISaGRAF.workbench;
using System;
using System.Linq;

namespace ngiobAddin
{
  public class PostCompileTask : Task
  {
    // Set from the calling build process as "$(ProjectDir)"
    public string ProjectDir { get; set; }

    // Set from the calling build process as "$(TargetName)"
    public string SelectionName { get; set; }

    // Set from the calling build process as "$(TargetNumber)"
    public string ResourceNumber { get; set; }

    // Set from the calling build process as "$(ResourcePaths)"
    public string ResourcePaths { get; set; }

    public PostCompileTask() { }

    public override bool Execute()
    {
      // Starts true, so a build with no matching project still succeeds.
      bool rc = true;

      VsOutput.ClearOutputWindow(Constants.MsgWndName);
      VsOutput.PrintToOutputWindow(string.Format("Post-Compile Task ({0}):", DateTime.Now.ToLocalTime()), Constants.MsgWndName);

      var sol = AddinAamUtil.GetSolution();
      if (sol == null)
      {
        VsOutput.PrintToOutputWindow(string.Format("Error: {0}", "Unable to resolve solution"), Constants.MsgWndName);
        VsOutput.PrintToOutputWindow(string.Format("Post Build Error: {0}", "Unable to resolve solution"), Constants.MsgWndNameBuild);
        // Reported on both panes, yet true is returned so the build is not failed.
        return true;
      }

      foreach (var project in sol.Projects)
      {
        // Exact string comparison: folder "Work" and library "Lib" match only a ProjectDir of
        // exactly "Work\\Lib", so a trailing backslash or different casing does not match.
        if ((project.ProjectFolder + "\\" + project.CamProject.Name) == ProjectDir)
        {
          if (project.CamProject != null &&
            project.CamProject as IIsa5Library != null)
          {
            // Binaries are generated before mappings for each matching project.
            GenerateBinaries(project.CamProject as IIsa5Library, project.ProjectFolder);

            // If several projects match, rc holds the outcome of the last one.
            rc = GenerateMappings(project.CamProject as IIsa5Library, project.ProjectFolder);
          }
        }
      }

      return rc;
    }

    // Creates the network routing file and the device binary files of each configuration.
    void GenerateBinaries(IIsa5Library isa5Library, string path)
    {
      // Any exception inside the loop is logged and stops the remaining configurations; the caller
      // never sees it.
      var targetData = isa5Library.OnlineSessionManager as global::ISaGRAF.ISaGRAF5.DeviceManagement.IIsa5TargetData;
      try
      {
        foreach (IIsa5Configuration config in isa5Library.Configurations)
        {
          targetData.GenerateNetworkRoutingFile(config, path);
          targetData.GenerateDeviceBinaryFiles(config, path, false);
        }
      }
      catch (Exception ex)
      {
        VsOutput.PrintToOutputWindow(string.Format("Post-Compile Error - {0}", ex), Constants.MsgWndName);
      }
    }

    // Creates the symbol table file of each resource.
    bool GenerateMappings(IIsa5Library isa5lib, string path)
    {
      // Resources are visited configuration by configuration, and each symbol table file is
      // written under the project folder passed in.
      var targetData = isa5lib.OnlineSessionManager as global::ISaGRAF.ISaGRAF5.DeviceManagement.IIsa5TargetData;

      try
      {
        foreach (IIsa5Configuration config in isa5lib.Configurations)
        {
          foreach (IIsa5Resource resource in config.Resources)
          {
            VsOutput.PrintToOutputWindow("Post-Compile GenerateMappings for Resource " + resource.FullName, Constants.MsgWndName);

            targetData.GenerateSymbolTableFile(resource, path);
          }
        }
        // True only when every resource of every configuration was processed without an exception.
        return true;
      }
      catch (Exception ex)
      {
        VsOutput.PrintToOutputWindow(string.Format("Post-Compile Error - {0}", ex), Constants.MsgWndName);
        // The first exception ends the whole pass and makes the task report failure.
        return false;
      }
    }
  }
}
